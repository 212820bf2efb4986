/*
 * Flat record for one report row, made only of settable properties with no logic. Amounts, counts
 * and flags are all held as text.
 */
using FileHelpers;
using System;

namespace TormeRa.Tracciati.AgenziaEntrate.DetrazioniFiscali._v0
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
        /// Nullable, so a row without an acceptance date keeps null instead of a default DateTime.
        /// </summary>
        public DateTime? DataAccettato { get; set; }
        public string FlagSconto { get; set; }
        public string ImportoSconto { get; set; }
        /// <summary>
        /// The only int field, unlike the other flags, so it reads 0 when never assigned rather
        /// than null.
        /// </summary>
        public int FlagIntervento18 { get; set; }
        public string Superbonus110 { get; set; }
    }
}
