/*
 * Abstract, non-persistent base adding five INAIL string fields to the credit and debit amounts of
 * RigaGenerica; descendants carry the columns. Setters only store through SetPropertyValue, with
 * no format checks, so null or any text is accepted, and the row's net comes from the base amounts
 * alone.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Pagamenti
{
    [NonPersistent]
	public abstract class RigaInailGenerica : RigaGenerica
    {
		private string _codiceSede;
		private string _posizioneAssicurativa;
		private string _codiceControllo;
		private string _numeroRiferimento;
		private string _causale;

		public RigaInailGenerica() { }
		public RigaInailGenerica(Session session) : base(session) { }

		[DisplayName("CodiceSede")]
		public string CodiceSede {
			get { return _codiceSede; }
			set { SetPropertyValue("CodiceSede", ref _codiceSede, value); }
		}

		[DisplayName("PosizioneAssicurativa")]
		public string PosizioneAssicurativa {
			get { return _posizioneAssicurativa; }
			set { SetPropertyValue("PosizioneAssicurativa", ref _posizioneAssicurativa, value); }
		}

		[DisplayName("CodiceControllo")]
		public string CodiceControllo {
			get { return _codiceControllo; }
			set { SetPropertyValue("CodiceControllo", ref _codiceControllo, value); }
		}

		[DisplayName("NumeroRiferimento")]
		public string NumeroRiferimento {
			get { return _numeroRiferimento; }
			set { SetPropertyValue("NumeroRiferimento", ref _numeroRiferimento, value); }
		}

		[DisplayName("Causale")]
		public string Causale {
			get { return _causale; }
			set { SetPropertyValue("Causale", ref _causale, value); }
		}
    }
}
