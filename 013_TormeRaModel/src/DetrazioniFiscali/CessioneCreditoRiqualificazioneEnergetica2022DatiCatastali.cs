using TormeRa.Common;
using Newtonsoft.Json;

namespace TormeRa.Model.DetrazioniFiscali
{
    /// <summary>
    /// Cadastral identifiers of one unit. Their JSON serialisation serves as the grouping key, so
    /// two instances fall in the same group only when all eight strings match exactly, with null
    /// and empty string counted as different values.
    /// </summary>
    public class CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali
    {
        public string CodiceComune { get; set; }
        public string TipologiaImmobile { get; set; }
        public string SezioneUrbanaComuneCatastale { get; set; }
        public string Foglio { get; set; }
        public string ParticellaA { get; set; }
        public string ParticellaB { get; set; }
        public string Subalterno { get; set; }
        public string CodiceUnita { get; set; }
        /// <summary>
        /// Excluded from JSON so that serialising this object inside its own getter does not read
        /// the property again and recurse.
        /// </summary>
        [JsonIgnore]
        public string DatiCatastaliSerialized
        {
            get
            {
                return JsonConvert.SerializeObject((this ?? new CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali()));
            }
        }
    }
}
