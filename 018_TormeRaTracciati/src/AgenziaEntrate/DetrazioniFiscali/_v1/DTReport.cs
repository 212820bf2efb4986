/*
 * Flat record for one report row, with the same properties as the _v0 DTReport except that
 * FlagIntervento18 is absent and Superbonus takes the place of Superbonus110.
 */
using FileHelpers;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._v1
{
    public class DTReport
    {
        public string TipologiaIntervento { get; set; }
        public string Denominazione { get; set; }
        public string CodiceFiscale { get; set; }
        public string CodiceUnita { get; set; }
        public string FlagUnita { get; set; }
        public string NrUnita { get; set; }
        public string SituazioniParticolari { get; set; }
        public string SpesaUnita { get; set; }
        public string SpesaSoggetto { get; set; }
        public string FlagPagamento { get; set; }
        public string FlagCreditoCeduto { get; set; }
        public string CfCessionario { get; set; }
        public string DenominazioneCessionario { get; set; }
        public string ImportoCreditoCeduto { get; set; }
        public string FlagAccettazioneCreditoCeduto { get; set; }
        /// <summary>
        /// Nullable, so it stays null when no acceptance date is set.
        /// </summary>
        public DateTime? DataAccettato { get; set; }
        public string FlagSconto { get; set; }
        public string ImportoSconto { get; set; }
        /// <summary>
        /// Kept as text like the other flags, so any parsing falls to the code that reads it.
        /// </summary>
        public string Superbonus { get; set; }
    }
}
