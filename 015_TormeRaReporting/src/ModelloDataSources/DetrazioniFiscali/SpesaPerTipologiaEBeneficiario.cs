/*
 * Holds one beneficiary's deducted share for one intervention type and rate, and works back from
 * that share to the underlying deductible spending; ProspettiId starts as an empty list for the
 * caller to fill.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Extensions;
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscali
{
	public class SpesaPerTipologiaEBeneficiario : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Denominazione");
			new MergeFieldDefinition(parent, "CodiceFiscale", "Codice Fiscale");
			new MergeFieldDefinition(parent, "TipoDetrazione", "Tipo detrazione");
			new MergeFieldDefinition(parent, "PercentualeDetrazione", "Percentuale detrazione");
			new MergeFieldDefinition(parent, "SpesaDetraibile", "Spese Detraibile") { FormatExpression = "€ #,##0.00;;-" };
			new MergeFieldDefinition(parent, "TotaleQuotaDetratta", "Totale Quota Detratta") { FormatExpression = "€ #,##0.00;;-" };
			new MergeFieldDefinition(parent, "QuotaDetratta", "Quota Detratta") { FormatExpression = "€ #,##0.00;;-" };

		}

		public string Denominazione { get; set; }
		public string CodiceFiscale { get; set; }
		public string TipoDetrazione
		{
			get
			{
				// GetDescrizioneXml turns the enum into its description text, so templates receive
				// text rather than the enum value.
				return TipoDetrazioneEnum.GetDescrizioneXml();
			}
		}
		public TipologiaInterventoDetrazione TipoDetrazioneEnum { get; set; }
		public decimal SpesaDetraibile
		{
			get
			{
				// Reverses the percentage: QuotaDetratta 325 at PercentualeDetrazione 65 gives 325
				// / 65 * 100 = 500; a zero percentage makes the decimal division throw
				// DivideByZeroException.
				return QuotaDetratta / PercentualeDetrazione * 100;
			}
		}
		public decimal PercentualeDetrazione { get; set; }
		public decimal QuotaDetratta { get; set; }
		public decimal ImportoDetraibile { get; set; }
		public List<Guid> ProspettiId { get; set; } = new List<Guid>();
	}
}
