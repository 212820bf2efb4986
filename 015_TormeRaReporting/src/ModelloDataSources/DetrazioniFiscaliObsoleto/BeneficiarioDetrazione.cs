/*
 * Holds one beneficiary row for the DetrazioniFiscaliObsoleto reports: name and codice fiscale,
 * supplier data and amounts, with FillMergeFields registering which of these a template can bind.
 * TotaleDetrazione and Versamenti are read-only views of QuotaDetraibile and TotaleVersamenti, so
 * the registered names expose those stored values under other names. TotaleSpese, QuotaSconto and
 * QuotaDetraibile are not themselves registered.
 */
using TormeRa.Common.Extensions;
using TormeRa.Dto;
using TormeRa.Dto.DetrazioniFiscali;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscaliObsoleto
{
    public class BeneficiarioDetrazione: BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "Denominazione");
            new MergeFieldDefinition(parent, "CodiceFiscale", "Codice Fiscale");
            new MergeFieldDefinition(parent, "CodiceFiscaleFornitore", "Codice Fiscale Fornitore");
            new MergeFieldDefinition(parent, "DenominazioneFornitore", "Denominazione Fornitore");
            // With an empty middle section and a dash as the third, a zero amount prints as -,
            // while nonzero values use the first section.
            var c = new MergeFieldDefinition(parent, "TotaleDetrazione", "Tot. Detrazione"); c.FormatExpression = "€ #,##0.00;;-";
            var c1 = new MergeFieldDefinition(parent, "Versamenti", "Versamenti"); c1.FormatExpression = "€ #,##0.00;;-";

            var c3 = new MergeFieldDefinition(parent, "QuotaCeduta", "Quota ceduta"); c3.FormatExpression = "€ #,##0.00;;-";
            var c5 = new MergeFieldDefinition(parent, "QuotaNonCeduta", "Quota non ceduta"); c5.FormatExpression = "€ #,##0.00;;-";

        }

        public BeneficiarioDetrazione()
        {

        }

        /// <summary>
        /// Only name and codice fiscale are copied; every amount stays 0 until the caller sets it,
        /// so the amount fields print as - until then.
        /// </summary>
        public BeneficiarioDetrazione(Soggetto item)
        {
            
            Denominazione = item.Denominazione;
            CodiceFiscale = item.CodiceFiscale;
        }

        /// <summary>
        /// Sample values: TotaleDetrazione reads 325 and Versamenti 500; the quota fields stay 0
        /// and print as -.
        /// </summary>
        public BeneficiarioDetrazione(int index)
        {
            Denominazione = TestData("DENOMINAZIONE", index);
            CodiceFiscale = TestData("CODICE FISCALE", index);
            TotaleSpese = 1000;
            TotaleVersamenti = 500;
            QuotaDetraibile = 325;
        }

        public string Denominazione { get; set; }
        public string CodiceFiscale { get; set; }
        public decimal TotaleSpese { get; set; }
        public decimal TotaleVersamenti { get; set; }

        public decimal QuotaDetraibile { get; set; }
        public decimal TotaleDetrazione { get { return QuotaDetraibile; } }
        public decimal Versamenti { get { return TotaleVersamenti; } }
        public string CodiceFiscaleFornitore { get; set; }
        public string DenominazioneFornitore { get; set; }

        public decimal QuotaCeduta { get; set; }
        public decimal QuotaSconto { get; set; }
        public decimal QuotaNonCeduta { get; set; }
    }
}
