/*
 * Flattens one party of a claim into text fields: building, body, unit, name, amount paid, type,
 * and the first phone, mobile and email contact marked for communications. Any missing link is
 * shown as "-".
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Common.Extensions;
using TormeRa.Reporting;
using System.Linq;
using TormeRa.Common.Enums;

namespace TormeRa.Reporting.ModelloDataSources.Sinistri
{
	public class SoggettoSinistro : BaseModelloDataSource {
		public static void FillMergeFields(MergeFieldDefinition parent) {
			new MergeFieldDefinition(parent, nameof(Condominio));
			new MergeFieldDefinition(parent, nameof(Corpo));
			new MergeFieldDefinition(parent, nameof(Ui));
			new MergeFieldDefinition(parent, nameof(Soggetto));
			// Zero prints as "-". The negative section is empty, so every nonzero value uses the
			// first pattern, with a minus sign for negatives; for example, 1234.5 gives "€
			// 1,234.50" with invariant separators.
			var currFiield = new MergeFieldDefinition(parent, nameof(ImportoLiquidato), "Importo Liquidato");
			currFiield.FormatExpression = "€ #,##0.00;;-";
			new MergeFieldDefinition(parent, nameof(Tipo));
			new MergeFieldDefinition(parent, nameof(Cellulare));
			new MergeFieldDefinition(parent, nameof(Email));
			new MergeFieldDefinition(parent, nameof(Telefono));
		}

		/// <summary>
		/// Sample: ImportoLiquidato is always 500, and the contact fields use fixed seeds passed
		/// through TestData.
		/// </summary>
		public SoggettoSinistro(int index) {
			this.Condominio = this.TestData(nameof(this.Condominio), index);
			this.Corpo = this.TestData(nameof(this.Corpo), index);
			this.Ui = this.TestData(nameof(this.Ui), index);
			this.Soggetto = this.TestData(nameof(this.Soggetto), index);
			this.ImportoLiquidato = 500;
			this.Tipo = this.TestData(nameof(this.Tipo), index);
			this.Cellulare = this.TestData("3400000000", index);
			this.Email = this.TestData("utente.prova@example.com", index);
			this.Telefono = this.TestData("0410000000", index);
		}

		public SoggettoSinistro(Model.Condomini.Sinistri.SoggettoSinistro item) {
			// Each missing related object becomes "-" rather than null.
			this.Condominio = item.Condominio != null ? item.Condominio.Denominazione : "-";
			this.Corpo = item.Corpo != null ? item.Corpo.Descrizione : "-";
			this.Ui = item.UnitaImmobiliare != null ? item.UnitaImmobiliare.Descrizione : "-";
			this.Soggetto = item.Soggetto != null ? item.Soggetto.Denominazione : "-";
			this.ImportoLiquidato = item.ImportoLiquidato;
			this.Tipo = item.TipoSoggettoSinistro.GetDescrizione();
			// These empty defaults remain only when there is no Soggetto.
			this.Cellulare = "";
			this.Email = "";
			this.Telefono = "";
			if (item.Soggetto != null) {
				// FirstOrDefault with ?. yields null when no contact of that type is flagged for
				// communications, and that null replaces the empty default.
				this.Cellulare = item.Soggetto.Contatti.Where(x => x.UtilizzaPerComunicazioni && x.Tipologia == TipoContatto.Cellulare).FirstOrDefault()?.Riferimento;
				this.Email = item.Soggetto.Contatti.Where(x => x.UtilizzaPerComunicazioni && x.Tipologia == TipoContatto.Email).FirstOrDefault()?.Riferimento;
				this.Telefono = item.Soggetto.Contatti.Where(x => x.UtilizzaPerComunicazioni && x.Tipologia == TipoContatto.Telefono).FirstOrDefault()?.Riferimento;
			}
		}

		public string Condominio { get; set; }
		public string Corpo { get; set; }
		public string Ui { get; set; }
		public string Soggetto { get; set; }
		public decimal ImportoLiquidato { get; set; }
		public string Tipo { get; set; }
		public string Email { get; set; }
		public string Telefono { get; set; }
		public string Cellulare { get; set; }
	}
}
