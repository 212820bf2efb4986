/*
 * Builds the dated rows of an interest calculation. RigaRata turns an instalment into debit or
 * credit rows, and RigaVersamento turns a payment share into a row with its sign flipped. Neither
 * factory sets Capitale, Giorni, Interessi or Ordinamento.
 */
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Dto.Rate.CalcoloInteressiMora
{
    public class RigaCalcoloInteressi
    {
        /// <summary>
        /// Returns a list because a positive instalment yields one debit row, while a zero or
        /// negative one yields an optional residual row plus one row per negative payment share.
        /// </summary>
        public static IList<RigaCalcoloInteressi> RigaRata(Rata rata, int giorniInteresse, bool giorniInteresseDopoInizioInteressi, DateTime? inizioInteressi)
        {
            var result = new List<RigaCalcoloInteressi>();

            if (rata.TotaleRata > 0)
            {
                var reg = new RigaCalcoloInteressi();
                reg.Tipo = TipoRigaCalcoloInteressi.Rata;
                // The due date is shifted by giorniInteresse and, if earlier, clamped to
                // inizioInteressi: e.g. due 10/01 with 15 days gives 25/01; with inizioInteressi
                // 01/02 it becomes 01/02, or 16/02 when giorniInteresseDopoInizioInteressi is
                // true.
                reg.Data = rata.DataScadenza.AddDays(giorniInteresse);
                if (inizioInteressi != null && reg.Data < inizioInteressi.Value)
                {
                    reg.Data = inizioInteressi.Value;
                    if (giorniInteresseDopoInizioInteressi)
                        reg.Data = reg.Data.AddDays(giorniInteresse);
                }
                // The whole TotaleRata is used, not Residuo, so partial payments are not netted
                // here.
                reg.Importo = rata.TotaleRata;
                reg.Descrizione = $"Addebito rata scaduta il {rata.DataScadenza:dd/MM/yyyy} {rata.Descrizione}";
                result.Add(reg);
            }
            else
            {
                // A zero residual adds no row, but negative payment shares below are still
                // emitted.
                if (rata.Residuo != 0)
                {
                    var reg = new RigaCalcoloInteressi();
                    reg.Tipo = TipoRigaCalcoloInteressi.Rata;
                    reg.Data = rata.DataScadenza.AddDays(giorniInteresse);
                    if (inizioInteressi != null && reg.Data < inizioInteressi.Value)
                    {
                        reg.Data = inizioInteressi.Value;
                        if (giorniInteresseDopoInizioInteressi)
                            reg.Data = reg.Data.AddDays(giorniInteresse);
                    }
                    // The residual of a zero or negative instalment is credited to the owner.
                    reg.Importo = rata.Residuo;
                    reg.Descrizione = $"Accredito residuo rata scaduta il {rata.DataScadenza:dd/MM/yyyy} {rata.Descrizione}";
                    result.Add(reg);
                }

                // Only negative shares are listed, dated on their payment and keeping their sign;
                // positive shares are skipped here.
                foreach (RipartizioneVersamento versamento in rata.Versamenti.Where(x => x.Importo < 0))
                {
                    var reg = new RigaCalcoloInteressi();
                    reg.Tipo = TipoRigaCalcoloInteressi.Versamento;
                    reg.Data = versamento.Versamento.Data;
                    reg.Importo = versamento.Importo;
                    reg.Descrizione = $"Accredito utilizzo rata scaduta il {rata.DataScadenza:dd/MM/yyyy} {rata.Descrizione}";
                    result.Add(reg);
                }
            }

            return result;
        }

        public static RigaCalcoloInteressi RigaVersamento(RipartizioneVersamento versamento)
        {
            // The sign is flipped: a share of 300.00 gives -300.00, opposite in sign to a positive
            // instalment's debit row.
            var result = new RigaCalcoloInteressi()
            {
                Tipo = TipoRigaCalcoloInteressi.Versamento,
                Data = versamento.Versamento.Data,
                Importo = -1 * versamento.Importo,
                Descrizione = $"Versamento del {versamento.Versamento.Data:dd/MM/yyyy}"
            };

            return result;
        }

        public int Ordinamento { get; set; }
        public DateTime Data { get; set; }
        public decimal Importo { get; set; }
        public string Descrizione { get; set; }
        public decimal Capitale { get; set; }
        public int Giorni { get; set; }
        public decimal Interessi { get; set; }
        public TipoRigaCalcoloInteressi Tipo { get; set; }
    }
}
