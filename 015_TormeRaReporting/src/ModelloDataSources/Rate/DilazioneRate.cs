/*
 * Builds the data sources behind merge-field templates for two reports: a letter that replaces a
 * member's unpaid installments with new ones, and an account statement broken down by management
 * period and payment. Each class pairs a static FillMergeFields, which registers its field names
 * and formats under a parent definition, with an int-index constructor that fills sample values
 * and a constructor that copies a model or report item. Nested collections register their own
 * child schemas, so the field tree follows the object graph. DilazioneRate computes its totals
 * once during construction, while EstrattoConto and EstrattocontoGestione recompute theirs from
 * their lists on every read.
 */
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Rate.Dilazione;
using TormeRa.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.Rate
{
	/// <summary>
	/// Root data source for an installment deferral letter: the old installments being replaced,
	/// the new ones, and totals over both.
	/// </summary>
	public class DilazioneRate : CambiaDestinatarioDataSource, IModelloDataSource
	{
		/// <summary>
		/// The names registered here must match the property names below, because template fields
		/// are resolved against them.
		/// </summary>
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));

			ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));

			var def = new MergeFieldDefinition(parent, "Note");
			CreateDateMergeField(parent, "DataRiferimento", "Data Riferimento");
			CreateDateMergeField(parent, "DataConferma", "Data Conferma");

			var totI = new MergeFieldDefinition(parent, "TotaleImporto", "Tot. Importo");
			// Custom numeric format with the current culture's separators, so 1234.5 prints as "€
			// 1.234,50" under an Italian culture or "€ 1,234.50" under an invariant one.
			totI.FormatExpression = "€ #,##0.00";

			var totV = new MergeFieldDefinition(parent, "TotaleVersato", "Tot. Versato");
			totV.FormatExpression = "€ #,##0.00";

			var totD = new MergeFieldDefinition(parent, "TotaleDilazione", "Tot. Dilazione");
			totD.FormatExpression = "€ #,##0.00";

			// Both collections share the InfoRataDilazione row schema, so a template can loop over
			// old and new installments with the same field names.
			InfoRataDilazione.FillMergeFields(new MergeFieldDefinition(parent, "RateDilazionate", "Rate Dilazionate", MergeFieldType.Collection));
			InfoRataDilazione.FillMergeFields(new MergeFieldDefinition(parent, "NuoveRate", "Nuove Rate", MergeFieldType.Collection));
		}

		/// <summary>
		/// Sample instance with 10 replaced and 5 new installments; its totals are derived exactly
		/// as in the real constructor.
		/// </summary>
		public DilazioneRate(int index)
		{
			Soggetto = new DestinatarioComunicazione(index);
			Condominio = new Condominio(index);
			Descrizione = TestData("DESCRIZIONE", index);
			Note = TestData("NOTE", index);
			DataRiferimento = DateTime.Today;
			DataConferma = DateTime.Today;

			RateDilazionate = GetTestData<InfoRataDilazione>(10);
			NuoveRate = GetTestData<InfoRataDilazione>(5);

			TotaleVersato = RateDilazionate.Sum(x => x.Versato);
			TotaleImporto = RateDilazionate.Sum(x => x.Importo);
			TotaleResiduo = RateDilazionate.Sum(x => x.Residuo);
			TotaleDilazione = NuoveRate.Sum(x => x.Importo);
		}

		/// <summary>
		/// Copies a saved deferral and evaluates each replaced installment's paid and outstanding
		/// amounts as of the confirmation date.
		/// </summary>
		public DilazioneRate(DilazioneRateCondomino item)
		{
			Soggetto = new DestinatarioComunicazione(item.Soggetto);
			Condominio = new Condominio(item.Condominio);
			Descrizione = item.Descrizione;
			Note = item.Note;
			DataRiferimento = item.DataRiferimento;
			DataConferma = item.DataConferma;

			// Installments of type Dilazione are skipped so only the originals being replaced are
			// listed. They are ordered by due date, then unit code, then management start. Every
			// installment needs an Intestatario with a UnitaImmobiliare and a Gestione, or the
			// sort throws.
			var rateCollegate = item.RateCollegate
				.Where(i => i.Tipo != TipoRata.Dilazione)
				.OrderBy(i => i.DataScadenza)
				.ThenBy(i => i.Intestatario.UnitaImmobiliare.Codice)
				.ThenBy(i => i.Intestatario.Gestione.Inizio)
				.ToList();

			RateDilazionate = new List<InfoRataDilazione>();
			foreach (var rata in rateCollegate)
			{
				// The cut-off is DataConferma when set, otherwise DataRiferimento, so an
				// unconfirmed deferral shows payments up to its reference date. Only the
				// deferral's own Versamenti are passed to the calculation.
				var versato = rata.GetVersatoAl(item.DataConferma ?? item.DataRiferimento, item.Versamenti.ToList());
				var residuo = rata.GetResiduoAl(item.DataConferma ?? item.DataRiferimento, item.Versamenti.ToList());
				// Importo is the installment's full TotaleRata, while Versato and Residuo reflect
				// the cut-off date.
				RateDilazionate.Add(new InfoRataDilazione(rata.DataScadenza, rata.Descrizione, rata.TotaleRata, versato, residuo, rata.Intestatario.UnitaImmobiliare));
			}

			NuoveRate = new List<InfoRataDilazione>();
			// New installments are listed by due date, with nothing paid yet, the whole amount
			// outstanding and no unit.
			foreach (var nuova in item.RateDilazione.OrderBy(x => x.DataScadenza))
				NuoveRate.Add(new InfoRataDilazione(nuova.DataScadenza, nuova.Descrizione, nuova.Importo, 0M, nuova.Importo, null));

			// Totals are fixed at construction and do not follow later edits to the lists. For
			// example, one replaced installment of 100 with 30 paid gives TotaleImporto 100,
			// TotaleVersato 30 and TotaleResiduo 70, and two new ones of 35 give TotaleDilazione
			// 70.
			TotaleVersato = RateDilazionate.Sum(x => x.Versato);
			TotaleImporto = RateDilazionate.Sum(x => x.Importo);
			TotaleResiduo = RateDilazionate.Sum(x => x.Residuo);
			TotaleDilazione = NuoveRate.Sum(x => x.Importo);
		}

		public Condominio Condominio { get; set; }

		public DateTime DataRiferimento { get; set; }

		/// <summary>
		/// Null means not yet confirmed; the mapping constructor then falls back to DataRiferimento
		/// for its cut-off.
		/// </summary>
		public DateTime? DataConferma { get; set; }

		public string Descrizione { get; set; }

		public string Note { get; set; }

		public decimal TotaleImporto { get; set; }

		public decimal TotaleVersato { get; set; }

		public decimal TotaleResiduo { get; set; }

		public decimal TotaleDilazione { get; set; }

		public List<InfoRataDilazione> RateDilazionate { get; set; }

		public List<InfoRataDilazione> NuoveRate { get; set; }
	}

	/// <summary>
	/// One installment row, used both for the replaced installments and for the new ones.
	/// </summary>
	public class InfoRataDilazione : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			var dataMf = new MergeFieldDefinition(parent, "Data");
			dataMf.FormatExpression = "dd/MM/yyyy";

			var def = new MergeFieldDefinition(parent, "Descrizione");

			var impMf = new MergeFieldDefinition(parent, "Importo");
			impMf.FormatExpression = "€ #,##0.00";

			var versMf = new MergeFieldDefinition(parent, "Versato");
			versMf.FormatExpression = "€ #,##0.00";

			var resID = new MergeFieldDefinition(parent, "Residuo");
			resID.FormatExpression = "€ #,##0.00";

			UnitaImmobiliare.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unità", MergeFieldType.Complex));
		}

		/// <summary>
		/// Sample row dated 1 January 2013 plus index days, with Residuo alternating by parity:
		/// index 3 gives 4 January 2013 and a Residuo of 50, while index 4 gives 0.
		/// </summary>
		public InfoRataDilazione(int index)
		{
			Data = new DateTime(2013, 01, 01).AddDays(index);
			Unita = new UnitaImmobiliare(index);
			Descrizione = TestData("DESCRIZIONE", index);
			Importo = 100M;
			Versato = 50M;
			Residuo = index % 2 == 0 ? 0M : 50M;
		}

		/// <summary>
		/// The unit parameter is fully qualified to take the model type, which is then wrapped in
		/// the reporting UnitaImmobiliare held by Unita.
		/// </summary>
		public InfoRataDilazione(DateTime data, string descrizione, decimal importo, decimal versato, decimal residuo, TormeRa.Model.Condomini.UnitaImmobiliare ui)
		{
			Data = data;
			Descrizione = descrizione;
			Importo = importo;
			Versato = versato;
			Residuo = residuo;
			Unita = new UnitaImmobiliare(ui);
		}

		public DateTime Data { get; set; }

		public UnitaImmobiliare Unita { get; set; }

		public string Descrizione { get; set; }

		public decimal Importo { get; set; }

		public decimal Versato { get; set; }

		public decimal Residuo { get; set; }
	}

	/// <summary>
	/// Account statement data source covering the units legend, payments received and each
	/// management period's rows. Its totals are computed from those lists.
	/// </summary>
	public class EstrattoConto : CambiaDestinatarioDataSource, IModelloDataSource
	{
		/// <summary>
		/// The sample leaves all three lists empty, so every total reads as zero.
		/// </summary>
		public EstrattoConto(int index)
		{
			Condominio = new Condominio(index);

			Soggetto = new DestinatarioComunicazione(index);

			Unita = new List<LegendaUnita>();

			Versamenti = new List<EstrattocontoVersamento>();

			Gestioni = new List<EstrattocontoGestione>();
		}

		public EstrattoConto(TormeRa.Reporting.Stampe.Rate.DataSources.EstrattocontoDS item)
		{
			DataGenerazione = item.DataGenerazione;

			Condominio = new Condominio(item.Condominio);

			Soggetto = new DestinatarioComunicazione(item.Soggetto);

			// The legend lists units sorted by code, each as a code and description pair.
			Unita = item.Unita.OrderBy(x => x.Codice).Select(x => new LegendaUnita(x.Codice, x.Descrizione)).ToList();

			// With more than eight units the whole legend is dropped rather than truncated: eight
			// units are all kept, nine give an empty list.
			if (Unita.Count > 8)
				Unita = new List<LegendaUnita>();

			// Payments are shown in date order, and management periods by start date, then by
			// type.
			Versamenti = item.Versamenti.OrderBy(v => v.Data).Select(v => new EstrattocontoVersamento(v)).ToList();

			Gestioni = item.Gestioni.OrderBy(g => g.Inizio).ThenBy(g => g.Tipo).Select(g => new EstrattocontoGestione(g)).ToList();
		}

		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "Soggetto", "Soggetto", MergeFieldType.Complex));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, "DestinatarioOriginale", "Destinatario Originale", MergeFieldType.Complex));

			ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, "Condominio", "Condominio", MergeFieldType.Complex));

			LegendaUnita.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
			EstrattocontoVersamento.FillMergeFields(new MergeFieldDefinition(parent, "Versamenti", "Versamenti", MergeFieldType.Collection));
			EstrattocontoGestione.FillMergeFields(new MergeFieldDefinition(parent, "Gestioni", "Gestioni", MergeFieldType.Collection));

			new MergeFieldDefinition(parent, "DataGenerazione", "Data Generazione");
			new MergeFieldDefinition(parent, "Note");

			new MergeFieldDefinition(parent, "TotaleDovuto", "Tot. Dovuto");
			new MergeFieldDefinition(parent, "TotaleVersato", "Tot. Versato");
			new MergeFieldDefinition(parent, "TotaleSbilancio", "Tot. Sbilancio");
			new MergeFieldDefinition(parent, "TotaleVersamenti", "Tot. Versamenti");
			new MergeFieldDefinition(parent, "TotaleVersamentiAltreGestioni", "Tot. Versamenti Altre Gestioni");
		}

		public Condominio Condominio { get; set; }

		public List<LegendaUnita> Unita { get; set; }

		public DateTime DataGenerazione { get; set; }

		public string Note { get; set; }

		/// <summary>
		/// These are computed on each read, so they need Versamenti and Gestioni to be non-null;
		/// both constructors set them.
		/// </summary>
		public decimal TotaleVersamenti => Versamenti.Sum(x => x.Importo);
		public decimal TotaleVersamentiAltreGestioni => Versamenti.Sum(x => x.ImportoAltreGestioni);
		public decimal TotaleDovuto => Gestioni.Sum(x => x.Dovuto);
		public decimal TotaleVersato => Gestioni.Sum(x => x.Versato);
		/// <summary>
		/// Positive means more is owed than paid: Dovuto 300 and Versato 250 give 50.
		/// </summary>
		public decimal TotaleSbilancio => TotaleDovuto - TotaleVersato;

		public List<EstrattocontoGestione> Gestioni { get; set; }

		public List<EstrattocontoVersamento> Versamenti { get; set; }
	}

	/// <summary>
	/// One payment line of the statement, including the share assigned to other management periods.
	/// </summary>
	public class EstrattocontoVersamento : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Data");
			new MergeFieldDefinition(parent, "Descrizione");
			new MergeFieldDefinition(parent, "Note");
			new MergeFieldDefinition(parent, "InformazioniPagamento");
			new MergeFieldDefinition(parent, "NrIncasso", "Nr. Incasso");
			new MergeFieldDefinition(parent, "AnnoIncasso", "Anno Incasso");
			new MergeFieldDefinition(parent, "Importo");
			new MergeFieldDefinition(parent, "ImportoAltreGestioni", "Importo Altre Gestioni");
		}

		/// <summary>
		/// Sample payment with a fresh Id and today's day and year as the receipt number and year.
		/// </summary>
		public EstrattocontoVersamento(int index)
		{
			Id = Guid.NewGuid();
			Data = DateTime.Now;
			Descrizione = TestData("DESCRIZIONE", index);
			Importo = 100M;
			ImportoAltreGestioni = 50;
			Note = TestData("NOTE", index);
			InformazioniPagamento = TestData("INFO", index);
			NrIncasso = DateTime.Today.Day;
			AnnoIncasso = DateTime.Today.Year;
		}

		public EstrattocontoVersamento(TormeRa.Reporting.Stampe.Rate.DataSources.ECVersamentoDS item)
		{
			Id = item.Id;
			Data = item.Data;
			Descrizione = item.Descrizione;
			Importo = item.Importo;
			ImportoAltreGestioni = item.ImportoAltreGestioni;
			Note = item.Note;
			InformazioniPagamento = item.InformazioniPagamento;
			// A missing receipt number or year becomes 0.
			NrIncasso = item.NrIncasso.GetValueOrDefault();
			AnnoIncasso = item.AnnoIncasso.GetValueOrDefault();
		}

		public Guid Id { get; set; }

		public DateTime Data { get; set; }

		public string Descrizione { get; set; }

		public string Note { get; set; }

		public string InformazioniPagamento { get; set; }

		public decimal Importo { get; set; }

		public decimal ImportoAltreGestioni { get; set; }

		public int NrIncasso { get; set; }

		public int AnnoIncasso { get; set; }
	}

	/// <summary>
	/// One management period of the statement, with its rows and a status column.
	/// </summary>
	public class EstrattocontoGestione : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Descrizione");

			EstrattocontoGestioneRiga.FillMergeFields(new MergeFieldDefinition(parent, "Righe", "Righe", MergeFieldType.Collection));
		}

		/// <summary>
		/// Sample period with four rows built from indices 0 to 3; Chiusa stays false.
		/// </summary>
		public EstrattocontoGestione(int index)
		{
			Descrizione = TestData("GESTIONE", index);
			Righe = new List<EstrattocontoGestioneRiga>();
			for (int i = 0; i < 4; i++)
				Righe.Add(new EstrattocontoGestioneRiga(i));
		}

		public EstrattocontoGestione(TormeRa.Reporting.Stampe.Rate.DataSources.ECGestioneDS item)
		{
			Descrizione = item.Descrizione;
			Chiusa = item.Chiusa;
			// Rows are ordered by date, then by unit code.
			Righe = item.RigheEstrattoconto.OrderBy(x => x.Data).ThenBy(x => x.CodiceUnita).Select(x => new EstrattocontoGestioneRiga(x)).ToList();
		}

		public string Descrizione { get; set; }

		public List<EstrattocontoGestioneRiga> Righe { get; set; }

		public decimal Dovuto => Righe.Sum(x => x.Dovuto);
		public decimal Versato => Righe.Sum(x => x.Versato);

		/// <summary>
		/// Formatted text, not a number. A closed period always shows "chiusa". An open one uses
		/// the euro pattern, where the empty middle section makes nonzero values use the first
		/// pattern and a zero balance prints "-".
		/// </summary>
		public string Sbilancio
		{
			get
			{
				if (!Chiusa)
					return String.Format("{0:€ #,##0.00;;-}", Dovuto - Versato);

				return "chiusa";
			}
		}

		public bool Chiusa { get; set; }
	}

	/// <summary>
	/// One row of a period: the debit maps to Dovuto and the credit to Versato.
	/// </summary>
	public class EstrattocontoGestioneRiga : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Data");
			new MergeFieldDefinition(parent, "Unita");
			new MergeFieldDefinition(parent, "Descrizione");
			new MergeFieldDefinition(parent, "Dovuto");
			new MergeFieldDefinition(parent, "Versato");
		}

		/// <summary>
		/// Sample row owing 100 with nothing paid, dated 1 January 2013 plus index days.
		/// </summary>
		public EstrattocontoGestioneRiga(int index)
		{
			Data = new DateTime(2013, 01, 01).AddDays(index);
			Unita = TestData("UI", index);
			Descrizione = TestData("DESCRIZIONE", index);
			Dovuto = 100M;
			Versato = 00.00M;
		}

		public EstrattocontoGestioneRiga(TormeRa.Reporting.Stampe.Rate.DataSources.RigaEstrattocontoDS item)
		{
			Data = item.Data;
			Unita = item.CodiceUnita;
			Descrizione = item.Descrizione;
			Dovuto = item.Dare;
			Versato = item.Avere;
		}

		public DateTime Data { get; set; }

		public string Unita { get; set; }

		public string Descrizione { get; set; }

		public decimal Dovuto { get; set; }

		public decimal Versato { get; set; }
	}

	/// <summary>
	/// Plain date and amount pair, with a sample constructor and a copying constructor.
	/// </summary>
	public class InfoScadenza : BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Data");
			new MergeFieldDefinition(parent, "Importo");
		}

		public InfoScadenza(int index)
		{
			Data = new DateTime(2013, 01, 01).AddDays(index);
			Importo = 100M;
		}

		public InfoScadenza(DateTime data, decimal importo)
		{
			Data = data;
			Importo = importo;
		}

		public DateTime Data { get; set; }

		public decimal Importo { get; set; }
	}
}
