/*
 * Builds the merge data for the experts of a claim. There is one slot for each role (party,
 * insurer, damaged party, responsible party, court expert) plus Elenco, the full list. Each slot
 * and each list entry uses the PeritoSinistro schema.
 */
using TormeRa.Model.Condomini.Sinistri;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.Sinistri
{
	public class PeritiSinistro {
		public static void FillMergeFields(MergeFieldDefinition parent) {
			PeritoSinistro.FillMergeFields(new MergeFieldDefinition(parent, nameof(Parte), nameof(Parte), MergeFieldType.Complex));
			PeritoSinistro.FillMergeFields(new MergeFieldDefinition(parent, nameof(Compagnia), nameof(Compagnia), MergeFieldType.Complex));
			PeritoSinistro.FillMergeFields(new MergeFieldDefinition(parent, nameof(Danneggiato), nameof(Danneggiato), MergeFieldType.Complex));
			PeritoSinistro.FillMergeFields(new MergeFieldDefinition(parent, nameof(Danneggiante), nameof(Danneggiante), MergeFieldType.Complex));
			PeritoSinistro.FillMergeFields(new MergeFieldDefinition(parent, nameof(Ctu), nameof(Ctu), MergeFieldType.Complex));
			
			PeritoSinistro.FillMergeFields(new MergeFieldDefinition(parent, nameof(Elenco), nameof(Elenco), MergeFieldType.Collection));

		}

		/// <summary>
		/// Sample: all five role slots use the same index i, and the list holds five experts built
		/// from 0 to 4.
		/// </summary>
		public PeritiSinistro(int i) {
			this.Parte = new PeritoSinistro(i);
			this.Compagnia = new PeritoSinistro(i);
			this.Danneggiato = new PeritoSinistro(i);
			this.Danneggiante = new PeritoSinistro(i);
			this.Ctu = new PeritoSinistro(i);

			this.Elenco = new List<PeritoSinistro>();
			for (int i2 = 0; i2 < 5; ++i2) {
				this.Elenco.Add(new PeritoSinistro(i2));
			}
		}
		/// <summary>
		/// GetPerito is asked once per role. When it returns null the slot stays null, unlike
		/// PeritoSinistro(null), which would fill in "-" placeholders.
		/// </summary>
		public PeritiSinistro(Model.Condomini.Sinistri.Sinistro item) {
			var parte = item.GetPerito(RuoloPeritoSinistro.Diparte);
			if (parte != null) {
				this.Parte = new PeritoSinistro(parte);
			}
			var compagnia = item.GetPerito(RuoloPeritoSinistro.Compagnia);
			if (compagnia != null) {
				this.Compagnia = new PeritoSinistro(compagnia);
			}
			var danneggiato = item.GetPerito(RuoloPeritoSinistro.Danneggiato);
			if (danneggiato != null) {
				this.Danneggiato = new PeritoSinistro(danneggiato);
			}
			var danneggiente = item.GetPerito(RuoloPeritoSinistro.Danneggiante);
			if (danneggiente != null) {
				this.Danneggiante = new PeritoSinistro(danneggiente);
			}
			var ctu = item.GetPerito(RuoloPeritoSinistro.CTU);
			if (ctu != null) {
				this.Ctu = new PeritoSinistro(ctu);
			}
			// The list is sorted by role and then by the supplier's name. With no experts it is a
			// new empty list rather than null.
			Elenco = 
			item.PeritiSinistro.Any()
				? item.PeritiSinistro.OrderBy(x => x.RuoloPeritoSinistro).ThenBy(x => x.Fornitore.Denominazione).Select(x => new PeritoSinistro(x)).ToList()
				: new List<PeritoSinistro>();
		}

		public PeritoSinistro Parte { get; set; }
		public PeritoSinistro Compagnia { get; set; }
		public PeritoSinistro Danneggiato { get; set; }
		public PeritoSinistro Danneggiante { get; set; }
		public PeritoSinistro Ctu { get; set; }

		public List<PeritoSinistro> Elenco { get; set; }
	}
}
