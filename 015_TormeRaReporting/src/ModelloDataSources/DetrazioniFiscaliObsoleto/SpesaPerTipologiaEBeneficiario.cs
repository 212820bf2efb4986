/*
 * Holds one row per beneficiary and deduction type, exposing the type's XML description and
 * deriving the spending back from the deducted share and the percentage.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.DetrazioniFiscali;
using System;
using System.Collections.Generic;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscaliObsoleto
{
    public class SpesaPerTipologiaEBeneficiario : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Denominazione");
            new MergeFieldDefinition(parent, "CodiceFiscale", "Codice Fiscale");
            new MergeFieldDefinition(parent, "TipoDetrazione", "Tipo detrazione");
            new MergeFieldDefinition(parent, "PercentualeDetrazione", "Percentuale detrazione");
            var c = new MergeFieldDefinition(parent, "SpesaDetraibile", "Spese Detraibile"); c.FormatExpression = "€ #,##0.00;;-";
            var c1 = new MergeFieldDefinition(parent, "TotaleQuotaDetratta", "Totale Quota Detratta"); c1.FormatExpression = "€ #,##0.00;;-";
            var c2 = new MergeFieldDefinition(parent, "QuotaDetratta", "Quota Detratta"); c2.FormatExpression = "€ #,##0.00;;-";
        }
        public string Denominazione { get; set; }
        public string CodiceFiscale { get; set; }
        /// <summary>
        /// Initialised to an empty list so callers can add ids without a null check.
        /// </summary>
        public List<Guid> ProspettiId { get; set; } = new List<Guid>();

        public string TipoDetrazione
        {
            get
            {
                return TipoDetrazioneEnum.GetDescrizioneXml();
            }
        }

        public TipologiaInterventoDetrazione TipoDetrazioneEnum { get; set; }

        public decimal SpesaDetraibile
        {
            get
            {
                // Reverses the percentage: QuotaDetratta 650 at 65 gives 650 / 65 * 100 = 1000.
                // With PercentualeDetrazione 0, the decimal division throws DivideByZeroException
                // when the property is read.
                return QuotaDetratta / PercentualeDetrazione * 100;
            }
        }

        /// <summary>
        /// Held as a whole percentage such as 65, not a fraction such as 0.65, since
        /// SpesaDetraibile multiplies back by 100.
        /// </summary>
        public decimal PercentualeDetrazione { get; set; }
        public decimal QuotaDetratta { get; set; }
    }
}
