/*
 * Creates categorized warning entries for excluded instalments and for excluded or included
 * payment shares, each with a text line built from dates and euro amounts.
 */
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Dto.Rate.CalcoloInteressiMora
{
    public class SegnalazioneCalcoloInteressi
    {
        /// <summary>
        /// Its private setter means Categoria is assigned only by the factories below; an instance
        /// created directly has a null Categoria.
        /// </summary>
        public const string RATA_ESCLUSA = "RATA ESCLUSA";
        public const string VERSAMENTO_ESCLUSO = "VERSAMENTO ESCLUSO";
        public const string VERSAMENTO_INCLUSO = "VERSAMENTO INCLUSO";

        public static SegnalazioneCalcoloInteressi RataEsclusa(Rata rata)
        {
            // Amounts use the "€ #,##0.00" format, where the separators follow the current
            // culture, e.g. 1234.5 gives € 1,234.50 under an English culture.
            var result = new SegnalazioneCalcoloInteressi()
            {
                Categoria = RATA_ESCLUSA,
                Descrizione = $"{rata.DataScadenza:dd/MM/yyyy} {rata.Descrizione} {rata.TotaleRata:€ #,##0.00}"
            };

            return result;
        }

        /// <summary>
        /// A share with no Rata prints "&lt;nessuna rata&gt;" instead of failing on the null
        /// reference.
        /// </summary>
        public static SegnalazioneCalcoloInteressi VersamentoEscluso(RipartizioneVersamento versamento)
        {
            var result = new SegnalazioneCalcoloInteressi()
            {
                Categoria = VERSAMENTO_ESCLUSO,
                Descrizione = $"{versamento.Versamento.Data:dd/MM/yyyy} {versamento.Importo:€ #,##0.00} {versamento.TipoVersamento} {(versamento.Rata != null ? versamento.Rata.Descrizione : "<nessuna rata>")}"
            };

            return result;
        }

        /// <summary>
        /// Same text as VersamentoEscluso; only the category differs.
        /// </summary>
        public static SegnalazioneCalcoloInteressi VersamentoIncluso(RipartizioneVersamento versamento)
        {
            var result = new SegnalazioneCalcoloInteressi()
            {
                Categoria = VERSAMENTO_INCLUSO,
                Descrizione = $"{versamento.Versamento.Data:dd/MM/yyyy} {versamento.Importo:€ #,##0.00} {versamento.TipoVersamento} {(versamento.Rata != null ? versamento.Rata.Descrizione : "<nessuna rata>")}"
            };

            return result;
        }

        public string Categoria { get; private set; }
        public string Descrizione { get; set; }
    }
}
