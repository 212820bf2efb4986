/*
 * Abstract, non-persistent base adding ICI row fields to the amounts of RigaGenerica: an entity
 * code, flags, a building count, a tax code, reference month and year, and a deduction amount.
 * Concrete descendants carry the columns, and every setter stores through SetPropertyValue with no
 * checks or cross-field rules.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Pagamenti
{
    [NonPersistent]
	public abstract class RigaIciGenerica : RigaGenerica
    {
        private string _codiceEnte;
		private bool _ravvedimento;
		private bool _immobiliVariati;
		/// <summary>
		/// Acconto and Saldo are independent flags: unlike the credit and excess pair on Erario
		/// rows, neither setter clears the other, so both can be true.
		/// </summary>
		private bool _acconto;
		private bool _saldo;
		/// <summary>
		/// No range check: zero is the default and negative counts are accepted.
		/// </summary>
		private int _numeroFabbricati;
		private string _codiceTributo;
		private string _meseRiferimento;
		/// <summary>
		/// Month and year are strings here, not ints as on Erario rows, so they start null and take
		/// any text.
		/// </summary>
		private string _annoRiferimento;
		/// <summary>
		/// This deduction is a separate field and does not enter NettoRiga, which uses only
		/// ImportoDebito and ImportoCredito.
		/// </summary>
		private decimal _detrazioneIci;

		public RigaIciGenerica() { }
		public RigaIciGenerica(Session session) : base(session) { }

		[DisplayName("CodiceEnte")]
		public string CodiceEnte {
			get { return _codiceEnte; }
			set { SetPropertyValue("CodiceEnte", ref _codiceEnte, value); }
		}

		[DisplayName("Ravvedimento")]
		public bool Ravvedimento {
			get { return _ravvedimento; }
			set { SetPropertyValue("Ravvedimento", ref _ravvedimento, value); }
		}

		[DisplayName("ImmobiliVariati")]
		public bool ImmobiliVariati {
			get { return _immobiliVariati; }
			set { SetPropertyValue("ImmobiliVariati", ref _immobiliVariati, value); }
		}

		[DisplayName("Acconto")]
		public bool Acconto {
			get { return _acconto; }
			set { SetPropertyValue("Acconto", ref _acconto, value); }
		}

		[DisplayName("Saldo")]
		public bool Saldo {
			get { return _saldo; }
			set { SetPropertyValue("Saldo", ref _saldo, value); }
		}

		[DisplayName("NumeroFabbricati")]
		public int NumeroFabbricati {
			get { return _numeroFabbricati; }
			set { SetPropertyValue("NumeroFabbricati", ref _numeroFabbricati, value); }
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

		[DisplayName("DetrazioneIci")]
		public decimal DetrazioneIci {
			get { return _detrazioneIci; }
			set { SetPropertyValue("DetrazioneIci", ref _detrazioneIci, value); }
		}
	}
}
