/*
 * Builds the merge data for a letter about the registry: the building, the recipient and the units
 * with entry and exit dates, share and role. FillMergeFields declares the field tree that a
 * template may use. The integer constructors fill sample values, and the other constructors map
 * model objects. Soggetto and DestinatarioOriginale are not declared here, so they come from the
 * base class.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.RegistroAnagrafe;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.RegistroAnagrafe {
	public class RegistroAnagrafeComunicazione : CambiaDestinatarioDataSource, IModelloDataSource {
		/// <summary>
		/// Each definition is built with its parent and never stored, so creating it is what links
		/// it into the tree. The unit collection is registered as "Unita", which matches the Unita
		/// property.
		/// </summary>
		public static void FillMergeFields(MergeFieldDefinition parent) {
			ModelloDataSources.Condominio.FillMergeFields(new MergeFieldDefinition(parent, nameof(Condominio), nameof(Condominio), MergeFieldType.Complex));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Soggetto), nameof(Soggetto), MergeFieldType.Complex));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(DestinatarioOriginale), "Destinatario Originale", MergeFieldType.Complex));

			UnitaImmobiliareComunicazioneAnagrafe.FillMergeFields(new MergeFieldDefinition(parent, "Unita", "Unita", MergeFieldType.Collection));
		}

		/// <summary>
		/// Sample constructor: the four units are all built from the same index, so they carry
		/// identical sample values.
		/// </summary>
		public RegistroAnagrafeComunicazione(int index) {
			this.Condominio = new ModelloDataSources.Condominio(index);
			this.Soggetto = new DestinatarioComunicazione(index);
			this.Unita = new List<UnitaImmobiliareComunicazioneAnagrafe>();
			for (int i = 0; i < 4; ++i) {
				this.Unita.Add(new UnitaImmobiliareComunicazioneAnagrafe(index));
			}
		}

		public RegistroAnagrafeComunicazione(
			Model.Condomini.Condominio condominio, 
			Model.Anagrafiche.Soggetto soggetto, 
			List<DatiComuinicazioneRegistroAnagrafe> unita) {
			this.Condominio = new ModelloDataSources.Condominio(condominio);
			this.Soggetto = new DestinatarioComunicazione(soggetto);
			// Units are ordered by unit code before mapping, so the printed list follows the code
			// order rather than the caller's order.
			this.Unita = unita.OrderBy(x => x.Unita.Codice).Select(x => new UnitaImmobiliareComunicazioneAnagrafe(x)).ToList();
		}

		public ModelloDataSources.Condominio Condominio { get; set; }
		
		public List<UnitaImmobiliareComunicazioneAnagrafe> Unita { get; set; }
	}

	public class UnitaImmobiliareComunicazioneAnagrafe : UnitaImmobiliare, IModelloDataSource {

		/// <summary>
		/// Adds dates in dd/MM/yyyy format and the share in 0.00 format to the base unit fields;
		/// for example, a share of 33.3333 prints as 33.33.
		/// </summary>
		public static void FillMergeFields(MergeFieldDefinition parent) {
			UnitaImmobiliare.FillMergeFields(parent);
			var currField = new MergeFieldDefinition(parent, nameof(Ingresso));
			currField.FormatExpression = "dd/MM/yyyy";
			currField = new MergeFieldDefinition(parent, nameof(Uscita));
			currField.FormatExpression = "dd/MM/yyyy";
			currField = new MergeFieldDefinition(parent, nameof(Quota));
			currField.FormatExpression = "0.00";
			new MergeFieldDefinition(parent, nameof(Ruolo));
		}

		/// <summary>
		/// Sample: entry is today, Uscita stays null, the share is 100 and the role is the
		/// description of Nessuno.
		/// </summary>
		public UnitaImmobiliareComunicazioneAnagrafe(int index) : base(index) {
			this.Ingresso = DateTime.Today;
			this.Quota = 100m;
			this.Ruolo = RuoloIntestatarioRegistroAnagrafe.Nessuno.GetDescrizione();
		}

		/// <summary>
		/// Ruolo is stored as its description text rather than the enum, so templates print the
		/// readable label.
		/// </summary>
		public UnitaImmobiliareComunicazioneAnagrafe(DatiComuinicazioneRegistroAnagrafe item)
			: base(item.Unita) {
			this.Ingresso = item.RigaAnagrafe.Ingresso;
			this.Uscita = item.RigaAnagrafe.Uscita;
			this.Quota = item.RigaAnagrafe.Quota;
			this.Ruolo = item.RigaAnagrafe.Ruolo.GetDescrizione();
		}

		public DateTime Ingresso { get; set; }
		public DateTime? Uscita { get; set; }
		public decimal Quota { get; set; }
		public string Ruolo { get; set; }
	}

	/// <summary>
	/// Pairs a unit with the registry row of the recipient; one instance becomes one entry of
	/// Unita.
	/// </summary>
	public class DatiComuinicazioneRegistroAnagrafe {
		public Model.Condomini.UnitaImmobiliare Unita { get; set; }
		public RigaRegistroAnagrafe RigaAnagrafe { get; set; }
	}
}
