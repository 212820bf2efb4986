/*
 * Abstract, non-persistent base adding an office code, a causal code, MatricolaInps and a start
 * and end period to the amounts of RigaGenerica, for descendants to persist. Every value is a
 * string stored through SetPropertyValue without checks.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Pagamenti
{
    [NonPersistent]
	public abstract class RigaInpsGenerica : RigaGenerica
    {
        private string _codiceSede;
		private string _causaleTributo;
		private string _matricolaInps;
		/// <summary>
		/// The period is four free strings; nothing parses them or checks that the start precedes
		/// the end, so empty, null or reversed periods are kept as given.
		/// </summary>
		private string _meseInizio;
		private string _annoInizio;
		private string _meseFine;
		private string _annoFine;

		public RigaInpsGenerica() { }
		public RigaInpsGenerica(Session session) : base(session) { }

		[DisplayName("CodiceSede")]
		public string CodiceSede {
			get { return _codiceSede; }
			set { SetPropertyValue("CodiceSede", ref _codiceSede, value); }
		}

		[DisplayName("CausaleTributo")]
		public string CausaleTributo {
			get { return _causaleTributo; }
			set { SetPropertyValue("CausaleTributo", ref _causaleTributo, value); }
		}

		[DisplayName("MatricolaInps")]
		public string MatricolaInps {
			get { return _matricolaInps; }
			set { SetPropertyValue("MatricolaInps", ref _matricolaInps, value); }
		}

		[DisplayName("MeseInizio")]
		public string MeseInizio {
			get { return _meseInizio; }
			set { SetPropertyValue("MeseInizio", ref _meseInizio, value); }
		}

		[DisplayName("AnnoInizio")]
		public string AnnoInizio {
			get { return _annoInizio; }
			set { SetPropertyValue("AnnoInizio", ref _annoInizio, value); }
		}

		[DisplayName("MeseFine")]
		public string MeseFine {
			get { return _meseFine; }
			set { SetPropertyValue("MeseFine", ref _meseFine, value); }
		}

		[DisplayName("AnnoFine")]
		public string AnnoFine {
			get { return _annoFine; }
			set { SetPropertyValue("AnnoFine", ref _annoFine, value); }
		}
	}
}
