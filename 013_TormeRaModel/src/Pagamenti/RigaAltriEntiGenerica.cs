/*
 * Abstract, non-persistent base that adds eight string fields (CodiceEnte, CodiceSede,
 * CausaleTributo, CodicePosizione and the start and end month and year) to the debit and credit
 * amounts of RigaGenerica. Because of NonPersistent, XPO creates no table for this class and
 * stores these members with its concrete descendants. Each setter goes through SetPropertyValue
 * for change tracking.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Pagamenti
{
    [NonPersistent]
	public abstract class RigaAltriEntiGenerica : RigaGenerica
    {
		private string _codiceEnte;
		private string _codiceSede;
		private string _causaleTributo;
		private string _codicePosizione;
		/// <summary>
		/// Months and years are kept as strings with no format or range check here, so any text,
		/// empty or null is accepted, and nothing checks that the start comes before the end.
		/// </summary>
		private string _meseInizio;
		private string _annoInizio;
		private string _meseFine;
		private string _annoFine;

		public RigaAltriEntiGenerica() { }
		/// <summary>
		/// The Session overload binds the row to a given XPO session; the parameterless one relies
		/// on the base default.
		/// </summary>
		public RigaAltriEntiGenerica(Session session) : base(session) { }

		[DisplayName("CodiceEnte")]
		public string CodiceEnte {
			get { return _codiceEnte; }
			set { SetPropertyValue("CodiceEnte", ref _codiceEnte, value); }
		}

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

		[DisplayName("CodicePosizione")]
		public string CodicePosizione {
			get { return _codicePosizione; }
			set { SetPropertyValue("CodicePosizione", ref _codicePosizione, value); }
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
