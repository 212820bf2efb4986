/*
 * Groups one cadastral unit with its merged beneficiary and transferee entries, as built by
 * GetUnitaImmobiliari in the parent record. Both constructors start with empty lists, so the
 * parent can AddRange into them straight away. Only the parameterless constructor creates its own
 * DatiCatastali; the other stores whatever instance it is given, null included.
 */
using TormeRa.Common;
using System.Collections.Generic;
namespace TormeRa.Model.DetrazioniFiscali
{
    public class CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare
    {
        public CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali();
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2022Cessionario>();
        }

        public CessioneCreditoRiqualificazioneEnergetica2022UnitaImmobiliare(CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
            Beneficiari = new List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario>();
            Cessionari = new List<CessioneCreditoRiqualificazioneEnergetica2022Cessionario>();
        }

        public CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali DatiCatastali { get; set; }
        public List<CessioneCreditoRiqualificazioneEnergetica2022Beneficiario> Beneficiari { get; set; }
        public List<CessioneCreditoRiqualificazioneEnergetica2022Cessionario> Cessionari { get; set; }
    }
}
