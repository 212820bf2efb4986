/*
 * Models one account movement of a Condominio, optionally tied to a Fondo, a GruppoMovimenti and a
 * DistintaGestioneIncassi. Segno splits Importo into Dare or Avere. The reconciliation state and
 * the remaining amount are recomputed on every read from sums over the Riconciliazioni collection,
 * so no derived value is stored. New movements default to an outgoing, ordinary movement dated
 * today.
 */
using System;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Fondi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Movimenti
{
	[Validator(typeof(MovimentoValidator))]
	public class Movimento : ConvertedEntity<Guid>
	{
		#region Fields

		private Condominio _condominio;
		private Fondo _fondo;
		private DateTime _data;
		private SegnoMovimento _segno;
		private decimal _importo;
		private TipoMovimento _tipo;
		private string _descrizione;
		private string _raggruppamento;
		private bool _sospendiRiconciliazione;
		private GruppoMovimenti _gruppo;
		private string _codiceRiferimento;
		private DistintaGestioneIncassi _distintaGestioneIncassi;

		#endregion

		#region ModelProperties

		[Association("Condominio-Movimento"), DisplayName("Condominio")]
		public Condominio Condominio
		{
			get
			{
				return _condominio;
			}
			set
			{
				SetPropertyValue(nameof(Condominio), ref _condominio, value);
			}
		}

		[Association("Fondo-Movimento"), DisplayName("Fondo")]
		public Fondo Fondo
		{
			get
			{
				return _fondo;
			}
			set
			{
				SetPropertyValue(nameof(Fondo), ref _fondo, value);
			}
		}

		[DisplayName("Data"), ValueConverter(typeof(StripTimeConverter))]
		public DateTime Data
		{
			get
			{
				return _data;
			}
			set
			{
				SetPropertyValue(nameof(Data), ref _data, value);
			}
		}

		[DisplayName("Segno")]
		public SegnoMovimento Segno
		{
			get
			{
				return _segno;
			}
			set
			{
				SetPropertyValue(nameof(Segno), ref _segno, value);
			}
		}

		[DisplayName("Importo")]
		public decimal Importo
		{
			get
			{
				return _importo;
			}
			set
			{
				SetPropertyValue(nameof(Importo), ref _importo, value);
			}
		}

		[DisplayName("Tipo")]
		public TipoMovimento Tipo
		{
			get
			{
				return _tipo;
			}
			set
			{
				SetPropertyValue(nameof(Tipo), ref _tipo, value);
			}
		}

		[Size(500), DisplayName("Descrizione")]
		public string Descrizione
		{
			get
			{
				return _descrizione;
			}
			set
			{
				SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
			}
		}


		[DisplayName("Raggruppamento"), Size(100)]
		public string Raggruppamento
		{
			get { return _raggruppamento; }
			set { SetPropertyValue(nameof(Raggruppamento), ref _raggruppamento, value); }
		}

		[System.ComponentModel.DisplayName("SospendiRiconciliazione")]
		public bool SospendiRiconciliazione
		{
			get
			{
				return _sospendiRiconciliazione;
			}
			set
			{
				SetPropertyValue(nameof(SospendiRiconciliazione), ref _sospendiRiconciliazione, value);
			}
		}

		[Association("GruppoMovimenti-Movimento"), DisplayName("Gruppo")]
		public GruppoMovimenti Gruppo
		{
			get
			{
				return _gruppo;
			}
			set
			{
				SetPropertyValue(nameof(Gruppo), ref _gruppo, value);
			}
		}

		[DisplayName("CodiceRiferimento"), Size(20)]
		public string CodiceRiferimento
		{
			get
			{
				return _codiceRiferimento;
			}
			set
			{
				SetPropertyValue(nameof(CodiceRiferimento), ref _codiceRiferimento, value);
			}
		}

		/// <summary>
		/// Reconciliation lines belong to the movement: XPO deletes them with it, and also deletes
		/// a line removed from this collection.
		/// </summary>
		[Aggregated, Association("Movimento-RiconciliazioneMovimentoCbi"), DeleteOnRemove]
		public XPCollection<RiconciliazioneMovimentoCbi> Riconciliazioni
		{
			get
			{
				return GetCollection<RiconciliazioneMovimentoCbi>(nameof(Riconciliazioni));
			}
		}

		[Association("DistintaGestioneIncassi-Movimento"), DisplayName("DistintaGestioneIncassi")]
		public DistintaGestioneIncassi DistintaGestioneIncassi {
			get {
				return _distintaGestioneIncassi;
			}
			set {
				SetPropertyValue(nameof(DistintaGestioneIncassi), ref _distintaGestioneIncassi, value);
			}
		}

		#endregion

		public bool HasDistintaGestioneIncassi {
			get {
				return DistintaGestioneIncassi != null;
			}
		}
		/// <summary>
		/// Avere is Importo for an incoming movement and 0 otherwise. Dare below is the mirror case
		/// for outgoing movements, so at most one of the two is non-zero.
		/// </summary>
		public decimal Avere
		{
			get
			{
				return Segno == SegnoMovimento.Entrata ? Importo : 0;
			}
		}

		public decimal Dare
		{
			get
			{
				return Segno == SegnoMovimento.Uscita ? Importo : 0;
			}
		}

		/// <summary>
		/// Starts from Importo, subtracts reconciled amounts on the movement's own side and adds
		/// those on the other side. For an outgoing 100 with reconciled Dare 60 and Avere 0, the
		/// result is 100 − 60 + 0 = 40.
		/// </summary>
		public decimal ImportoDaRiconciliare
		{
			get
			{
				return Importo
					 + (Segno == SegnoMovimento.Uscita ? -1 : 1) * Riconciliazioni.Sum(x => x.ImportoDare)
					 + (Segno == SegnoMovimento.Entrata ? -1 : 1) * Riconciliazioni.Sum(x => x.ImportoAvere);
			}
		}

		public StatoRiconciliazioneEsteso StatoRiconciliazioneEsteso
		{
			get
			{
				// The suspend flag applies only while there are no reconciliations. Once one
				// exists, the state comes from StatoRiconciliazione whatever the flag says.
				return _sospendiRiconciliazione && Riconciliazioni.Count == 0
					? StatoRiconciliazioneEsteso.Sospesa
					: StatoRiconciliazioneUtils.GetStatoEsteso(StatoRiconciliazione);
			}
		}

		public StatoRiconciliazione StatoRiconciliazione
		{
			get
			{
				// Movements of type Saldo (balance lines) always count as reconciled, whatever the
				// amounts.
				if (Tipo == TipoMovimento.Saldo)
					return Model.Movimenti.StatoRiconciliazione.Ok;

				// A non-zero movement with no reconciliations is Nessuno. A zero movement with
				// none falls through and ends as Ok, because both nets are 0.
				if ((Dare != 0 || Avere != 0) && Riconciliazioni.Count == 0)
					return Model.Movimenti.StatoRiconciliazione.Nessuno;

				var riconcAvere = Riconciliazioni.Sum(x => x.ImportoAvere);
				var riconcDare = Riconciliazioni.Sum(x => x.ImportoDare);

				// Ok when the net reconciled amount equals the movement's net. For example, an
				// outgoing 100 with reconciled Dare 100 gives 100 = 100.
				if (Dare - Avere == riconcDare - riconcAvere)
					return Model.Movimenti.StatoRiconciliazione.Ok;

				// Errore when more has been reconciled than the movement's amount on its own side.
				// For example, an outgoing 100 with reconciled Dare 120 gives 100 < 120.
				if (Segno == SegnoMovimento.Entrata
					? Avere - Dare < riconcAvere - riconcDare
					: Dare - Avere < riconcDare - riconcAvere)
					return Model.Movimenti.StatoRiconciliazione.Errore;

				// The remaining case is a partial reconciliation, such as an outgoing 100 with
				// reconciled Dare 60.
				return Model.Movimenti.StatoRiconciliazione.Warning;
			}
		}

		public Movimento() : base()
		{
		}
		public Movimento(Session session) : base(session)
		{
		}

		/// <summary>
		/// Runs only for newly created objects, not for ones loaded by XPO, so stored Segno, Tipo
		/// and Data values are kept.
		/// </summary>
		public override void AfterConstruction()
		{
			base.AfterConstruction();

			Segno = SegnoMovimento.Uscita;
			Tipo = TipoMovimento.Movimento;
			Data = DateTime.Today;
		}
	}

	/// <summary>
	/// Declares no rules, so validation adds no constraints.
	/// </summary>
	public class MovimentoValidator : AbstractValidator<Movimento>
	{
		public MovimentoValidator()
		{
		}
	}
}
