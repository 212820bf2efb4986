/*
 * Holds one account's code, description, budgeted amount and spent amount as a report row, and
 * derives the imbalance from those two amounts.
 */
using TormeRa.Model.Gestioni.PianoDeiConti;
using System;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Consuntivi.DataSources
{
    public class ContoComparazionePreventivoConsuntivoDS
    {
        public ContoComparazionePreventivoConsuntivoDS(Conto conto)
        {
            Codice = conto.CodiceEsteso;
            Descrizione = conto.Descrizione;
        }

        public string Codice { get; set; }
        public string Descrizione { get; set; }
        public Decimal ImportoPreventivo { get;set;}
        public Decimal ImportoSpese { get; set; }
        /// <summary>
        /// Worked out again on every read, so it follows later changes to either amount: a budget
        /// of 100 and spending of 120 give 20.
        /// </summary>
        public Decimal Sbilancio { get => ImportoSpese - ImportoPreventivo; }
    }
}
