/*
 * Abstract, non-persistent base adding tax-code, instalment, reference-year and flag fields to the
 * amounts of RigaGenerica; concrete descendants carry the columns. Most setters only store through
 * SetPropertyValue. The exception is the pair UtilizzoCredito and VersamentoInEccesso, whose
 * setters clear each other so the two are not left true together through the properties.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Pagamenti
{
    [NonPersistent]
    public abstract class RigaErarioGenerica : RigaGenerica
    {

        private string _codiceTributo;
		private string _rateazione;
		/// <summary>
		/// Unlike the ICI and Regione rows, the reference year here is an int, so an unset row
		/// reads 0 instead of null.
		/// </summary>
		private int _annoRiferimento;
		private bool _inRitardo;
		/// <summary>
		/// An unset value is the enum member whose number is 0.
		/// </summary>
		private TipoVersamentoF24 _tipoVersamento;
		private bool _utilizzoCredito;
		private bool _versamentoInEccesso;
		private bool _ravvedimentoOperoso;

		public RigaErarioGenerica() { }
		public RigaErarioGenerica(Session session) : base(session) { }

		[DisplayName("CodiceTributo")]
		public string CodiceTributo {
			get { return _codiceTributo; }
			set { SetPropertyValue("CodiceTributo", ref _codiceTributo, value); }
		}

		[DisplayName("Rateazione")]
		public string Rateazione {
			get { return _rateazione; }
			set { SetPropertyValue("Rateazione", ref _rateazione, value); }
		}

		[DisplayName("AnnoRiferimento")]
		public int AnnoRiferimento {
			get { return _annoRiferimento; }
			set { SetPropertyValue("AnnoRiferimento", ref _annoRiferimento, value); }
		}

		[DisplayName("InRitardo")]
		public bool InRitardo {
			get { return _inRitardo; }
			set { SetPropertyValue("InRitardo", ref _inRitardo, value); }
		}

		[DisplayName("TipoVersamento")]
		public TipoVersamentoF24 TipoVersamento {
			get { return _tipoVersamento; }
			set { SetPropertyValue("TipoVersamento", ref _tipoVersamento, value); }
		}

		[DisplayName("UtilizzoCredito")]
		public bool UtilizzoCredito {
			get { return _utilizzoCredito; }
			set {
				// Setting VersamentoInEccesso to false first does not recurse, since that setter
				// only clears this flag when given true.
				if (value)
					VersamentoInEccesso = false;
				SetPropertyValue("UtilizzoCredito", ref _utilizzoCredito, value);
			}
		}

		[System.ComponentModel.DisplayName("VersamentoInEccesso")]
		public bool VersamentoInEccesso {
			get { return _versamentoInEccesso; }
			set {
				// Example: UtilizzoCredito true, then VersamentoInEccesso true makes
				// UtilizzoCredito false; setting either to false leaves the other as it was, so
				// both may be false.
				if (value)
					UtilizzoCredito = false;
				SetPropertyValue("VersamentoInEccesso", ref _versamentoInEccesso, value);
			}
		}

		[System.ComponentModel.DisplayName("RavvedimentoOperoso")]
		public bool RavvedimentoOperoso {
			get { return _ravvedimentoOperoso; }
			set { SetPropertyValue("RavvedimentoOperoso", ref _ravvedimentoOperoso, value); }
		}
    }
}
