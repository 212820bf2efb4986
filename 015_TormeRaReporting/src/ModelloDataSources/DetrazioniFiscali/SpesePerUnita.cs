/*
 * Describes one property unit's spending under a deduction type and rate. The deductible amount
 * comes from TotaleSpese, and the per-subject amount comes from the RipartizioneSpesePerUnita rows
 * in TotaleSpeseRipartizione. SpeseGestione pairs a Gestione with its total spending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;
using TormeRa.Model.DetrazioniFiscali;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscali
{
	public class SpesePerUnita : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "CodiceUnita", "Cod. Unita");
			new MergeFieldDefinition(parent, "TotaleSpese", "Tot. Spese") { FormatExpression = "€ #,##0.00;;0.00" };
			new MergeFieldDefinition(parent, "PercentualeDetrazione", "% Detrazione");
			new MergeFieldDefinition(parent, "TipologiaDetrazioneString", "Tipo Detrazione");
			new MergeFieldDefinition(parent, "ImportoDetraibile", "Importo Detraibile") { FormatExpression = "€ #,##0.00;;-" };
			new MergeFieldDefinition(parent, "ImportoVersamentoSuddiviso", "Importo Versamento Suddiviso") { FormatExpression = "€ #,##0.00;;-" };
		}

		public SpesePerUnita()
		{
			TotaleSpeseRipartizione = new List<RipartizioneSpesePerUnita>();
		}

		public SpesePerUnita(int index)
		{
			CodiceUnita = TestData("UI", index);
			TotaleSpese = new decimal(1000);
			// Alternates 50 and 65 percent so sample rows show both rates: index 0 gives 50 and
			// index 1 gives 65.
			PercentualeDetrazione = index % 2 == 0 ? 50 : 65;
			TotaleSpeseRipartizione = new List<RipartizioneSpesePerUnita>();
		}

		public Guid IdUnita { get; set; }

		public string CodiceUnita { get; set; }
		public decimal TotaleSpese { get; set; }
		public List<RipartizioneSpesePerUnita> TotaleSpeseRipartizione { get; set; }
		public int PercentualeDetrazione { get; set; }
		public TipologiaInterventoDetrazione TipologiaDetrazione { get; set; }
		public string TipologiaDetrazioneString
		{
			get
			{
				return TipologiaDetrazione.GetDescrizioneXml();
			}
		}
		public decimal ImportoDetraibile
		{
			get
			{
				// Rounded to cents: TotaleSpese 1000 at 65 percent gives 1000 * 65 / 100.00 =
				// 650.00.
				return Math.Round(TotaleSpese * PercentualeDetrazione / 100.00M, 2);
			}
		}
		public decimal QuotaDetratta { get; set; }
		public decimal ImportoVersamentoSuddiviso { get;set; }
		public decimal ImportoDetraibileVersato { get; set; }
		/// <summary>
		/// Sums the Spesa of every split row whose Soggetto matches, then applies the same rate and
		/// rounding as ImportoDetraibile; rows of 200 and 300 at 50 percent give 250.00.
		/// </summary>
		public decimal ImportoDetraibileSoggetto(Guid idSoggetto)
		{
			// A null or empty split list, or a subject with no matching rows, yields 0 rather than
			// an exception.
			if (TotaleSpeseRipartizione == null || !TotaleSpeseRipartizione.Any())
			{
				return 0M;
			}
			var spesePerSoggetto = TotaleSpeseRipartizione.Where(r => r.Soggetto == idSoggetto);

			if (!spesePerSoggetto.Any())
			{
				return 0M;
			}

			return Math.Round(spesePerSoggetto.Sum(r => r.Spesa) * PercentualeDetrazione / 100.00M, 2);
		}
	}

	public class RipartizioneSpesePerUnita
	{
		public decimal Spesa { get; set; }
		public Guid Ripartizione { get; set; }
		public Guid Intestatario { get; set; }
		public Guid Soggetto { get; set; }
	}

	public class SpeseGestione
	{
		public Model.Gestioni.Gestione Gestione { get; set; }
		public decimal TotaleSpese { get; set; }
	}
}
