/*
 * Holds one owner's arrears row: the owner as a nested DestinatarioComunicazione plus five
 * amounts. The Soggetto constructor sets only the owner; the amounts are assigned afterwards by
 * NotaSitenticaMorosita, which also computes the difference.
 */
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class NotasinteticaCondominoMoroso : BaseModelloDataSource
    {
        /// <summary>
        /// The five amount fields use the same currency pattern as the totals declared by
        /// NotaSitenticaMorosita.
        /// </summary>
        static public void FillMergeFields(MergeFieldDefinition parent)
        {
            DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Condomino", "Condomino", MergeFieldType.Complex));
            new MergeFieldDefinition(parent, "TotaleRate", "Tot. Rate") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "TotaleVersamenti", "Tot. Versamenti") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "SaldoGestione", "Saldo Gestione") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "ResiduoRate", "Residuo Rate") { FormatExpression = "€ #,##0.00" };
            new MergeFieldDefinition(parent, "DifferenzaRateVersamenti", "Diff. Rate/Vers.") { FormatExpression = "€ #,##0.00" };
        }

        /// <summary>
        /// Fixed sample amounts; the difference of 200 equals 1000 in rates minus 800 in payments,
        /// matching how the real path derives it.
        /// </summary>
        public NotasinteticaCondominoMoroso(int index)
        {
            this.Condomino = new DestinatarioComunicazione(index);
            this.TotaleRate = 1000;
            this.TotaleVersamenti = 800;
            this.SaldoGestione = -100;
            this.ResiduoRate = 300;
            this.DifferenzaRateVersamenti = 200;
        }

        /// <summary>
        /// The amounts stay at 0 until the caller sets them.
        /// </summary>
        public NotasinteticaCondominoMoroso(Soggetto s)
        {
            this.Condomino = new DestinatarioComunicazione(s);
        }

        public DestinatarioComunicazione Condomino { get; set; }
        public decimal TotaleRate { get; set; }
        public decimal TotaleVersamenti { get; set; }
        public decimal SaldoGestione { get; set; }
        public decimal ResiduoRate { get; set; }
        public decimal DifferenzaRateVersamenti { get; set; }

    }
}
