/*
 * Builds the print model for deduction shares of unit holders. Holder records are grouped by
 * Gestione, then by property unit, then by reference year, and each year becomes a unit entry with
 * one quote row per subject share. The nested classes mirror that tree, and each static
 * FillMergeFields declares the matching Collection and Complex nodes down to the quote fields.
 * Rows can also carry a particular-situation flag, computed per unit and year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Reporting.ModelloDataSources.Intestatari.Detrazioni
{
	public class IntestatariQuoteDetrazione : BaseModelloDataSource, IModelloDataSource
	{
		public static new void FillMergeFields(MergeFieldDefinition parent)
		{
			UnitaImmobiliareGruppataStampaDetrazione<Model.Gestioni.Gestione>.FillMergeFields(new MergeFieldDefinition(parent, "UnitaGestione", "Unita raggruppate per gestione", MergeFieldType.Collection));
		}

		/// <summary>
		/// Preview data: ten groups built through the index constructor, which sets neither Key nor
		/// Unita.
		/// </summary>
		public IntestatariQuoteDetrazione(int index)
		{
			UnitaGestione = new List<UnitaImmobiliareGruppataStampaDetrazione<Model.Gestioni.Gestione>>();
			for (int i = 0; i < 10; i++)
			{
				UnitaGestione.Add(new UnitaImmobiliareGruppataStampaDetrazione<Model.Gestioni.Gestione>(i));
			}
		}

		public IntestatariQuoteDetrazione(List<IntestatarioUnitaImmobiliare> intestatari)
		{
			// GroupBy keeps groups in the order their first record appears, so the Gestione order
			// follows the input list.
			var gestioni = intestatari.GroupBy(x => x.Gestione).ToList();
			UnitaGestione = new List<UnitaImmobiliareGruppataStampaDetrazione<Model.Gestioni.Gestione>>();
			foreach (var g in gestioni)
			{
				var unitaGestione = new UnitaImmobiliareGruppataStampaDetrazione<Model.Gestioni.Gestione>(g.Key);
				UnitaGestione.Add(unitaGestione);

				// Units within a Gestione print by OrdinamentoCorpo, then by Codice.
				var unitaGestioneSoggetti = g.GroupBy(x => x.UnitaImmobiliare).OrderBy(x => x.Key.OrdinamentoCorpo).ThenBy(x => x.Key.Codice);

				foreach(var u in unitaGestioneSoggetti)
				{					
					// Each distinct AnnoRiferimento in the unit's shares, taken in ascending
					// order, becomes its own unit entry, so a unit with shares in two years
					// appears twice.
					foreach(var annoRiferimento in u.ToList().SelectMany(x => x.QuoteDetrazioneSoggetti.Select(y => y.AnnoRiferimento)).Distinct().OrderBy(x => x))
					{

						var year = u.ToList().SelectMany(x => x.QuoteDetrazioneSoggetti.Where(y => y.AnnoRiferimento == annoRiferimento));
						if (!year.Any())
						{
							continue;
						}

						var unitaAnnoRiferimento = new UnitaImmobiliareStampaQuotaDetrazione(u.Key);
						unitaAnnoRiferimento.AnnoRiferimento = annoRiferimento;

						// spesa keeps only shares whose Intestatario has SpesaUltimoPopolato set;
						// the flag is true when at least two of them are all particular, or when
						// particular and ordinary ones are mixed. Two particular shares set it, a
						// single particular share alone does not, and one particular plus one
						// ordinary sets it.
						var spesa = year.Where(x => x.Intestatario.SpesaUltimoPopolato);
						var situazioneParticolare =
							(spesa.All(x => x.Soggetto.SituazioneParticolareDetrazione) && spesa.Count() > 1) ||
							(spesa.Any(x => x.Soggetto.SituazioneParticolareDetrazione) && spesa.Any(x => !x.Soggetto.SituazioneParticolareDetrazione));

						foreach(var quota in year)
						{
							var quotaUnitaAnnoRiferimento=new QuotaStampaQuotaDetrazione(unitaAnnoRiferimento, quota);
							// Only shares inside spesa are marked; other shares of the same year
							// stay unmarked even when the flag is true.
							if (situazioneParticolare && spesa.Contains(quota))
							{
								quotaUnitaAnnoRiferimento.SituazioneParticolare = true;
							}
							unitaAnnoRiferimento.Quote.Add(quotaUnitaAnnoRiferimento);
						}
						unitaGestione.Unita.Add(unitaAnnoRiferimento);
					}			
				
				}

				
			}
		}

		public List<UnitaImmobiliareGruppataStampaDetrazione<Model.Gestioni.Gestione>> UnitaGestione { get; set; }
	}

	public class UnitaImmobiliareGruppataStampaDetrazione<TKey>:BaseModelloDataSource,IModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			UnitaImmobiliareStampaQuotaDetrazione.FillMergeFields(new MergeFieldDefinition(parent, "Unita","Unita",MergeFieldType.Collection));
		}

		public UnitaImmobiliareGruppataStampaDetrazione(int index) { }
		public UnitaImmobiliareGruppataStampaDetrazione(TKey key)
		{
			Key = key;
			Unita=new List<UnitaImmobiliareStampaQuotaDetrazione>();
		}
		public TKey Key { get; set; }
		public List<UnitaImmobiliareStampaQuotaDetrazione> Unita { get; set; }

	}

	public class UnitaImmobiliareStampaQuotaDetrazione:UnitaImmobiliare
	{
		/// <summary>
		/// Hides the base FillMergeFields and declares only AnnoRiferimento and the nested Quote
		/// collection, without calling the base version.
		/// </summary>
		public static new void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "AnnoRiferimento","Anno riferimento");
			QuotaStampaQuotaDetrazione.FillMergeFields(new MergeFieldDefinition(parent, "Quote", "Quote", MergeFieldType.Collection));
		}

		public UnitaImmobiliareStampaQuotaDetrazione(int index):base(index)
		{
			Quote = new List<QuotaStampaQuotaDetrazione>();
			for (int i=0; i<10; i++)
			{
				Quote.Add(new QuotaStampaQuotaDetrazione(i));
			}
		}

		public UnitaImmobiliareStampaQuotaDetrazione(TormeRa.Model.Condomini.UnitaImmobiliare item) : base(item)
		{
			Quote = new List<QuotaStampaQuotaDetrazione>();
		}

		public int AnnoRiferimento { get; set; }
		public List<QuotaStampaQuotaDetrazione> Quote { get; set; }

		public List<QuotaStampaQuotaDetrazione> QuoteIntestatario
		{
			get
			{
				// Regroups Quote by the underlying holder object, giving one summary row per
				// holder; each summary's Quote list holds that holder's rows, its Intestatario
				// comes from the first row, and its other fields stay at their defaults.
				return Quote.GroupBy(x => x.Intestatario.Intestatario).Select(x => new QuotaStampaQuotaDetrazione(x.ToList())).ToList();
			}
		}
	}

	public class QuotaStampaQuotaDetrazione:BaseModelloDataSource
	{
		public static void FillMergeFields(MergeFieldDefinition parent)
		{
			new MergeFieldDefinition(parent, "Titolo");
			new MergeFieldDefinition(parent, "Denominazione");
			new MergeFieldDefinition(parent, "CodiceFiscale", "Codice Fiscale");
			new MergeFieldDefinition(parent, "PartitaIva", "Partita Iva");
			Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, "Indirizzo", "Indirizzo", MergeFieldType.Complex));
			new MergeFieldDefinition(parent, "Quota");
			IntestatarioUnitaImmobiliareStampa.FillMergeFields(new MergeFieldDefinition(parent, "Intestatario", "Intestatario", MergeFieldType.Complex));
			new MergeFieldDefinition(parent, "DenominazioneIntestatario", "Denominazione intestatario");
			new MergeFieldDefinition(parent, "SituazioneParticolare", "Situazione particolare");
		}

		public QuotaStampaQuotaDetrazione(int index)
		{
			Titolo=TestData("Titolo",index);
			Denominazione=TestData("Denominazione",index);
			CodiceFiscale=TestData("CodiceFiscale",index);
			PartitaIva=TestData("PartitaIva",index);
			Indirizzo=new Indirizzo(index);
			Quota=(decimal)TestData(100);
		}

		public QuotaStampaQuotaDetrazione(UnitaImmobiliareStampaQuotaDetrazione unita, SoggettoIntestatarioQuotaDetrazione item)
		{
			// A null share leaves every field at its default instead of throwing.
			if (item == null)
			{
				return;
			}

			Titolo = item.Soggetto.Titolo;
			Denominazione = item.Soggetto.Denominazione;
			CodiceFiscale = item.Soggetto.CodiceFiscale;
			PartitaIva = item.Soggetto.PartitaIva;
			Indirizzo = new Indirizzo(item.Soggetto.Indirizzo);
			Quota=item.Quota;
			Intestatario = new IntestatarioUnitaImmobiliareStampa(item.Intestatario);
		}

		public QuotaStampaQuotaDetrazione(List<QuotaStampaQuotaDetrazione> quote)
		{
			Quote = quote;
			var prima = quote.FirstOrDefault();
			// Takes the holder from the first quote; QuoteIntestatario builds its lists from
			// GroupBy groups, which are never empty.
			Intestatario = prima.Intestatario;
		}

		public string Titolo { get; set; }
		public string Denominazione { get; set; }
		public string CodiceFiscale { get; set; }
		public string PartitaIva { get; set; }
		public Indirizzo Indirizzo { get; set; }
		public decimal Quota { get; set; }
		public IntestatarioUnitaImmobiliareStampa Intestatario { get; set; }
		public bool SituazioneParticolare { get; set; }
		public string SituazioneParticolareStampa
		{
			get
			{
				// Prints an asterisk for flagged rows and an empty string otherwise.
				return SituazioneParticolare ? "*" : "";
			}
		}
		public List<QuotaStampaQuotaDetrazione> Quote { get; set; }
	}
}
