/*
 * Carries one deduction beneficiary's name, tax code, supplier details and amounts for merge
 * templates; FillMergeFields lists the fields a template may use, and the three constructors fill
 * either nothing, the identity from a Soggetto, or sample values.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscali
{
	public class BeneficiarioDetrazione : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Denominazione");
			new MergeFieldDefinition(parent, "CodiceFiscale", "Codice Fiscale");
			new MergeFieldDefinition(parent, "CodiceFiscaleFornitore", "Codice Fiscale Fornitore");
			new MergeFieldDefinition(parent, "DenominazioneFornitore", "Denominazione Fornitore");
			// TotaleDetrazione and Versamenti are read-only properties mirroring QuotaDetraibile
			// and TotaleVersamenti.
			new MergeFieldDefinition(parent, "TotaleDetrazione", "Tot. Detrazione") { FormatExpression = "€ #,##0.00;;-" };
			new MergeFieldDefinition(parent, "Versamenti", "Versamenti") { FormatExpression = "€ #,##0.00;;-" };
			new MergeFieldDefinition(parent, "QuotaCeduta", "Quota ceduta") { FormatExpression = "€ #,##0.00;;-" };
			new MergeFieldDefinition(parent, "QuotaNonCeduta", "Quota non ceduta") { FormatExpression = "€ #,##0.00;;-" };
		}

		public BeneficiarioDetrazione()
		{

		}

		/// <summary>
		/// Copies only name and tax code; all amounts stay at zero and the supplier fields stay
		/// null until the caller sets them.
		/// </summary>
		public BeneficiarioDetrazione(TormeRa.Model.Anagrafiche.Soggetto item)
		{
			Denominazione=item.Denominazione;
			CodiceFiscale=item.CodiceFiscale;
		}

		/// <summary>
		/// Sample data keyed by index so previews show distinct rows; QuotaCeduta, QuotaSconto and
		/// QuotaNonCeduta are left at zero.
		/// </summary>
		public BeneficiarioDetrazione(int index)
		{
			Denominazione = TestData("DENOMINAZIONE", index);
			CodiceFiscale = TestData("CODICE FISCALE", index);
			TotaleSpese=new decimal(1000);
			TotaleVersamenti = new decimal(500);
			QuotaDetraibile = new decimal(325);
		}

		public string Denominazione { get; set; }
		public string CodiceFiscale { get; set; }
		public decimal TotaleSpese { get; set; }
		public decimal TotaleVersamenti { get; set; }
		public decimal QuotaDetraibile { get; set; }
		/// <summary>
		/// With the index constructor's values, QuotaDetraibile 325 prints as Tot. Detrazione 325
		/// and TotaleVersamenti 500 prints as Versamenti 500.
		/// </summary>
		public decimal TotaleDetrazione { get { return QuotaDetraibile; } }
		public decimal Versamenti { get { return TotaleVersamenti; } }
		public string CodiceFiscaleFornitore { get; set; }
		public string DenominazioneFornitore { get; set; }
		public decimal QuotaCeduta { get; set; }
		public decimal QuotaSconto { get; set; }
		public decimal QuotaNonCeduta { get; set; }

	}
}
