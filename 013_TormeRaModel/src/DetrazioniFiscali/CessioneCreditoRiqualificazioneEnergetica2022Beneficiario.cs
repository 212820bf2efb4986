/*
 * Holds one input row: a beneficiary's tax code, option type, spending and ceded amount, the
 * transferee that received it, and the cadastral unit it refers to. The integer amounts are what
 * the parent's grouping sums. Rows are grouped by the serialised form of DatiCatastali.
 */
using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;
using System;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class CessioneCreditoRiqualificazioneEnergetica2022Beneficiario
    {
        public CessioneCreditoRiqualificazioneEnergetica2022Beneficiario()
        {
            DatiCatastali = new CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali();
        }

        public CessioneCreditoRiqualificazioneEnergetica2022Beneficiario(CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali datiCatastali)
        {
            DatiCatastali = datiCatastali;
        }

        /// <summary>
        /// Read-only alias that always returns CodiceFiscaleCondominoBeneficiario.
        /// </summary>
        public string Identificativo { get { return CodiceFiscaleCondominoBeneficiario; } }
        public string CodiceFiscaleCondominoBeneficiario { get; set; }
        public string TipologiaOpzione { get; set; }
        public int SpesaSostenuta { get; set; }
        public decimal SpesaSostenutaDecimal { get; set; }
        public int AmmontareCreditoCedutoOScontatoBeneficiario { get; set; }
        public decimal AmmontareCreditoCedutoOScontatoBeneficiarioDecimal { get; set; }
        public string CodiceFiscaleCessionarioOFornitoreSconto { get; set; }
        public DateTime DataEsercizioOpzione { get; set; }
        public TipologiaCessionario TipologiaCessionario { get; set; }        
        public CessioneCreditoRiqualificazioneEnergetica2022DatiCatastali DatiCatastali { get; set; }
    }
}
