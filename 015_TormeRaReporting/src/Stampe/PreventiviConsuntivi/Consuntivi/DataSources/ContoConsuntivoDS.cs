/*
 * Turns one consuntivo account into a report row: its code and description are copied from the
 * account's Conto, and the caller supplies the amount.
 */
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using DevExpress.XtraVerticalGrid;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class ContoConsuntivoDS

    {
        public int Codice { get; set; }
        public string Descrizione { get; set; }

        public decimal Importo { get; set; }

        public ContoConsuntivo ContoConsuntivo { get; set; }

        /// <summary>
        /// The amount is not read from c; GruppoConsuntivoDS.AddConto passes in a figure it has
        /// already summed.
        /// </summary>
        public ContoConsuntivoDS(ContoConsuntivo c, decimal importo)
        {
            ContoConsuntivo = c;
            Codice = c.Conto.Codice;
            Descrizione = c.Conto.Descrizione;
            Importo = importo;
        }

    }
}
