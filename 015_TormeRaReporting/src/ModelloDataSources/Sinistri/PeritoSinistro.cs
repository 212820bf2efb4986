/*
 * Maps one claim expert to a role description, the supplier as a recipient and the supplier's
 * address. A null expert still yields objects: the role becomes "-" and the recipient and address
 * are built from null.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Reporting;
using TormeRa.Common.Extensions;

namespace TormeRa.Reporting.ModelloDataSources.Sinistri
{
	public class PeritoSinistro : BaseModelloDataSource {
		public static void FillMergeFields(MergeFieldDefinition parent) {
			new MergeFieldDefinition(parent, nameof(Ruolo));
			DestinatarioComunicazione.FillMergeFields(new MergeFieldDefinition(parent, nameof(Perito), nameof(Perito), MergeFieldType.Complex));
			ModelloDataSources.Indirizzo.FillMergeFields(new MergeFieldDefinition(parent, nameof(Indirizzo), nameof(Indirizzo), MergeFieldType.Complex));
		}
		/// <summary>
		/// Sample: the role test data uses the key "RUOLO".
		/// </summary>
		public PeritoSinistro(int i) {
			Ruolo = this.TestData(nameof(this.Ruolo).ToUpperInvariant(), i);
			Perito = new DestinatarioComunicazione(i);
			this.Indirizzo = new Indirizzo(i);
		}
		public PeritoSinistro(Model.Condomini.Sinistri.PeritoSinistro item) {
			if (item != null) {
				Ruolo = item.RuoloPeritoSinistro.GetDescrizione();
				Perito = new DestinatarioComunicazione(item.Fornitore);
				this.Indirizzo = new Indirizzo(item.Fornitore.Indirizzo);
			}
			else {
				Ruolo = "-";
				Perito = new DestinatarioComunicazione(null);
				this.Indirizzo = new Indirizzo(null);
			}
		}
		public string Ruolo { get; set; }
		public DestinatarioComunicazione Perito { get; set; }
		public Indirizzo Indirizzo { get; set; }
	}
}
