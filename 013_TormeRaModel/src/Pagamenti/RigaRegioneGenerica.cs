/*
 * Abstract, non-persistent base adding a region code, a tax code and a reference month and year to
 * the amounts of RigaGenerica, persisted through its descendants. All four are strings stored
 * through SetPropertyValue with no format or range checks, so null and any text are accepted.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Pagamenti
{
    [NonPersistent]
	public abstract class RigaRegioneGenerica : RigaGenerica
    {
        private string _codiceRegione;
		private string _codiceTributo;
		private string _meseRiferimento;
		private string _annoRiferimento;

		public RigaRegioneGenerica() { }
		public RigaRegioneGenerica(Session session) : base(session) { }

		[DisplayName("CodiceRegione")]
		public string CodiceRegione {
			get { return _codiceRegione; }
			set { SetPropertyValue("CodiceRegione", ref _codiceRegione, value); }
		}

		[DisplayName("CodiceTributo")]
		public string CodiceTributo {
			get { return _codiceTributo; }
			set { SetPropertyValue("CodiceTributo", ref _codiceTributo, value); }
		}

		[DisplayName("MeseRiferimento")]
		public string MeseRiferimento {
			get { return _meseRiferimento; }
			set { SetPropertyValue("MeseRiferimento", ref _meseRiferimento, value); }
		}

		[DisplayName("AnnoRiferimento")]
		public string AnnoRiferimento {
			get { return _annoRiferimento; }
			set { SetPropertyValue("AnnoRiferimento", ref _annoRiferimento, value); }
		}
	}
}
