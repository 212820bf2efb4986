/*
 * Builds the data for the building's full registry printout: the building, a cadastral list of
 * units, and for each unit its subjects with dates, share and right. Both unit lists are projected
 * from one sorted sequence, so position i in DatiCatastali and position i in Unita describe the
 * same unit. Each subject row also repeats the body and unit codes of its unit. The sample
 * constructors create ten units with ten subjects each. A small config class supplies the field
 * name and label used for the correspondence address.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.RegistroAnagrafe;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.RegistroAnagrafe {
	public class RegistroAnagrafeCondominiale : BaseModelloDataSource, IModelloDataSource {
		public static void FillMergeFields(MergeFieldDefinition parent) {
			ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, nameof(Condominio), nameof(Condominio), MergeFieldType.Complex));
			UnitaImmobiliare.FillMergeFields(new MergeFieldDefinition(parent, nameof(DatiCatastali), "Dati Catastali", MergeFieldType.Collection));
			UnitaAnagrafeCondominiale.FillMergeFields(new MergeFieldDefinition(parent, nameof(Unita), nameof(Unita), MergeFieldType.Collection));
		}

		/// <summary>
		/// Sample data: the units are built from the loop counter 0 to 9, not from index, which is
		/// passed only to Condominio.
		/// </summary>
		public RegistroAnagrafeCondominiale(int index) {
			this.Condominio = new Condominio(index);
			this.DatiCatastali = new List<UnitaImmobiliare>();
			for (int i = 0; i < 10; ++i) {
				this.DatiCatastali.Add(new UnitaImmobiliare(i));
			}

			this.Unita = new List<UnitaAnagrafeCondominiale>();
			for (int i = 0; i < 10; ++i) {
				this.Unita.Add(new UnitaAnagrafeCondominiale(i));
			}
		}

		public RegistroAnagrafeCondominiale(
			Model.Condomini.Condominio condominio,
			List<RegistroAnagrafeUnita> unita) {
			this.Condominio = new Condominio(condominio);
			// Sorts by the body's ordering value and then by unit code. ToList fixes that order
			// once, so both projections below enumerate the same sequence.
			var unitaOrdinate = unita.OrderBy(u => u.Unita.OrdinamentoCorpo).ThenBy(u => u.Unita.Codice).ToList();
			this.DatiCatastali = unitaOrdinate.Select(x => new UnitaImmobiliare(x.Unita)).ToList();
			this.Unita = unitaOrdinate.Select(x => new UnitaAnagrafeCondominiale(x)).ToList();
		}

		public Condominio Condominio { get; set; }

		public List<UnitaImmobiliare> DatiCatastali { get; set; }

		public List<UnitaAnagrafeCondominiale> Unita { get; set; }
	}

	/// <summary>
	/// Holds the name and label under which the correspondence address is exposed to templates.
	/// </summary>
	public class SoggettoAnagrafeCondominialeConfig {
		/// <summary>
		/// DisplayNames utilizzati dai modelli
		/// </summary>
		public static class DisplayNames {
			/// <summary>
			/// These labels are read from the model Soggetto's display metadata when the class is
			/// first used.
			/// </summary>
			public static string IndirizzoCorrispondenza = typeof(Model.Anagrafiche.Soggetto).GetDisplayName(nameof(Model.Anagrafiche.Soggetto.IndirizzoCorrispondenza));
			public static string Indirizzo = typeof(Model.Anagrafiche.Soggetto).GetDisplayName(nameof(Model.Anagrafiche.Soggetto.Indirizzo));
		}

		/// <summary>
		/// I nomi dei campi, generati dinamicamente, utilizzati dai modelli
		/// </summary>
		public static class Fields {
			/// <summary>
			/// Taken with nameof from the data source properties, so renaming a property also
			/// renames its merge field.
			/// </summary>
			public static string IndirizzoCorrispondenza = nameof(SoggettoAnagrafeCondominiale.IndirizzoCorrispondenza);
			public static string Indirizzo = nameof(SoggettoAnagrafeCondominiale.Indirizzo);
		}

		public SoggettoAnagrafeCondominialeConfig() {
			
		}
	}

	public class SoggettoAnagrafeCondominiale : BaseModelloDataSource {
		/// <summary>
		/// Unlike the unit fields in the communication data source, Ingresso, Uscita and Quota get
		/// no format expression here. The correspondence address takes its name and label from the
		/// config class, while Indirizzo uses its property name.
		/// </summary>
		public static void FillMergeFields(MergeFieldDefinition parent) {
			new MergeFieldDefinition(parent, nameof(Corpo));
			new MergeFieldDefinition(parent, nameof(Unita));

			new MergeFieldDefinition(parent, nameof(Titolo));
			new MergeFieldDefinition(parent, nameof(Denominazione));
			new MergeFieldDefinition(parent, nameof(CodiceFiscale), "Codice Fiscale");
			new MergeFieldDefinition(parent, nameof(PartitaIva), "Partita Iva");

			new MergeFieldDefinition(parent, nameof(Ingresso));
			new MergeFieldDefinition(parent, nameof(Uscita));
			new MergeFieldDefinition(parent, nameof(Quota));

			new MergeFieldDefinition(parent, nameof(Diritto));

			Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, nameof(Indirizzo), nameof(Indirizzo), MergeFieldType.Complex));
			Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, SoggettoAnagrafeCondominialeConfig.Fields.IndirizzoCorrispondenza, SoggettoAnagrafeCondominialeConfig.DisplayNames.IndirizzoCorrispondenza, MergeFieldType.Complex));
		}
		/// <summary>
		/// Sample: Indirizzo is filled but IndirizzoCorrispondenza stays null, and both dates are
		/// today.
		/// </summary>
		public SoggettoAnagrafeCondominiale(int index) {
			this.Corpo = this.TestData("CORPO", index);
			this.Unita = this.TestData("UNITA", index);
			this.Titolo = this.TestData("Titolo", index);
			this.Denominazione = this.TestData("Denominazione", index);
			this.CodiceFiscale = this.TestData("CodiceFiscale", index);
			this.PartitaIva = this.TestData("PartitaIva", index);

			this.Indirizzo = new Indirizzo(index);

			this.Ingresso = DateTime.Today;
			this.Uscita = DateTime.Today;
			this.Quota = 100m;
			this.Diritto = this.TestData("RUOLO", index);
		}

		/// <summary>
		/// With a null row the constructor returns at once, leaving the strings and addresses null,
		/// Ingresso at DateTime.MinValue and Quota at 0.
		/// </summary>
		public SoggettoAnagrafeCondominiale(RegistroAnagrafeUnita unita, RigaRegistroAnagrafe item) {
			if (item == null) {
				return;
			}

			// A unit without a body gets an empty Corpo rather than null.
			this.Corpo = unita.Unita.Corpo != null ? unita.Unita.Corpo.Codice : "";
			this.Unita = unita.Unita.Codice;

			this.Titolo = item.Soggetto.Titolo;
			this.Denominazione = item.Soggetto.Denominazione;
			this.CodiceFiscale = item.Soggetto.CodiceFiscale;
			this.PartitaIva = item.Soggetto.PartitaIva;

			this.Indirizzo = new Indirizzo(item.Soggetto.Indirizzo);
			this.IndirizzoCorrispondenza = new Indirizzo(item.Soggetto.IndirizzoCorrispondenza);

			this.Ingresso = item.Ingresso;
			this.Uscita = item.Uscita;
			this.Quota = item.Quota;
			// Diritto receives the role's description, not the enum value.
			this.Diritto = item.Ruolo.GetDescrizione();
		}

		public string Corpo { get; set; }
		public string Unita { get; set; }

		public string Titolo { get; set; }
		public string Denominazione { get; set; }
		public string CodiceFiscale { get; set; }
		public string PartitaIva { get; set; }
		public Indirizzo Indirizzo { get; set; }
		public Indirizzo IndirizzoCorrispondenza { get; set; }

		public DateTime Ingresso { get; set; }
		public DateTime? Uscita { get; set; }
		public decimal Quota { get; set; }

		public string Diritto { get; set; }
	}

	/// <summary>
	/// A unit together with every registry row that belongs to it.
	/// </summary>
	public class UnitaAnagrafeCondominiale : UnitaImmobiliare {
		public static void FillMergeFields(MergeFieldDefinition parent) {
			UnitaImmobiliare.FillMergeFields(parent);
			SoggettoAnagrafeCondominiale.FillMergeFields(new MergeFieldDefinition(parent, nameof(Soggetti), nameof(Soggetti), MergeFieldType.Collection));
		}

		/// <summary>
		/// Sample: ten subjects built from indexes 0 to 9, independent of index.
		/// </summary>
		public UnitaAnagrafeCondominiale(int index) : base(index) {
			this.Soggetti = new List<SoggettoAnagrafeCondominiale>();
			for (int i = 0; i < 10; ++i) {
				this.Soggetti.Add(new SoggettoAnagrafeCondominiale(i));
			}
		}
		
		public UnitaAnagrafeCondominiale(RegistroAnagrafeUnita item) : base(item.Unita) {
			this.Soggetti = new List<SoggettoAnagrafeCondominiale>();
			// Rows are ordered by entry date, then by Ruolo, then by name. For example, two rows
			// with the same date and role named B and A print as A, then B.
			var righe = item.RegistroAnagrafe.OrderBy(s => s.Ingresso).ThenBy(s => s.Ruolo).ThenBy(s => s.Soggetto.Denominazione).ToList();
			// The unit item is passed along so that each row can fill Corpo and Unita.
			this.Soggetti.AddRange(righe.Select(x => new SoggettoAnagrafeCondominiale(item, x)).ToList());
		}

		public List<SoggettoAnagrafeCondominiale> Soggetti { get; set; }
	}
}
