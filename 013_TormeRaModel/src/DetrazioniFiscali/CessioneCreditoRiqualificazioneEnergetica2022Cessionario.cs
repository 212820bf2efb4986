using TormeRa.Common;
using TormeRa.Common.Extensions;
using System;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// One merged transferee entry per pair of transferee tax code and beneficiary tax code,
    /// holding the summed ceded amount.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2022Cessionario
    {
        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }
        public DateTime DataEsercizioOpzione { get; set; }
        public int AmmontareCreditoCedutoOScontatoCessionario { get; set; }
        public TipologiaCessionario TipologiaCessionario { get; set; }
        /// <summary>
        /// Writes the enum's numeric value as text, for example an enum member with value 2 gives
        /// "2".
        /// </summary>
        public string TipologiaCessionarioString
        {
            get
            {
                return $"{(int)TipologiaCessionario}";
            }
        }
        public string CodiceFiscaleCondominoBeneficiario { get; set; }
    }
}
