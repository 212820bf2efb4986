/*
 * Models a payment received for a condominium from a Soggetto, persisted through XPO with tracked
 * changes. Besides the amounts and dates, it links to the channel that produced it (MAV, 896,
 * MobyPay bill, instalment deferral, collection batch). It owns two aggregated collections: the
 * splits of the amount and the bank reconciliations. Computed properties read those collections on
 * every access to report the split total, the amount still to reconcile and a reconciliation
 * state. VersamentoValidator requires Soggetto and Condominio and ties the collection year to the
 * collection number.
 */
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Mav;
using TormeRa.Model.Logs;
using TormeRa.Model.TD896;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Rate.Dilazione;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Gestioni.Versamenti
{
    [Validator(typeof(VersamentoValidator))]
    public class Versamento : TrackedEntity<Guid>
    {
        /// <summary>
        /// HasDistintaGestioneIncassi and IsDilazione below only test whether the link is set.
        /// </summary>
        public bool HasDistintaGestioneIncassi
        {
            get
            {
                return DistintaGestioneIncassi != null;
            }
        }
        /// <summary>
        /// False when there are no splits; true as soon as any split has CreataDaPreventivo set.
        /// </summary>
        public bool UsatoInPreventivo
        {
            get
            {
                return Ripartizioni.Any(r => r.CreataDaPreventivo);
            }
        }
        public bool IsDilazione
        {
            get
            {
                return Dilazione != null;
            }
        }

        public Versamento()
        {
        }

        public Versamento(Session session) : base(session)
		{
		}

        private DateTime _data;
		/// <summary>
		/// Both Data and DataContabile pass through StripTimeConverter when they are persisted.
		/// </summary>
		[DisplayName("Data")]
		[ValueConverter(typeof(StripTimeConverter))]
		public DateTime Data
		{
			get
			{
				return this._data;
			}
			set
			{
				SetPropertyValue("Data", ref _data, value);
			}
		}

        private Condominio _condominio;
		[DisplayName("Condominio")]
		[Association("Condominio-Versamento")]
		public Condominio Condominio
		{
			get
			{
				return this._condominio;
			}
			set
			{
				SetPropertyValue("Condominio", ref _condominio, value);
			}
		}

        private DateTime _dataContabile;
		[DisplayName("DataContabile")]
		[ValueConverter(typeof(StripTimeConverter))]
		public DateTime DataContabile
		{
			get
			{
				return this._dataContabile;
			}
			set
			{
				SetPropertyValue("DataContabile", ref _dataContabile, value);
			}
		}

        private Soggetto _soggetto;
		[DisplayName("Soggetto")]
		[Association("Soggetto-Versamento")]
		public Soggetto Soggetto
		{
			get
			{
				return this._soggetto;
			}
			set
			{
				SetPropertyValue("Soggetto", ref _soggetto, value);
			}
		}

        private string _effettuatoDa;
		[DisplayName("EffettuatoDa")]
		[Size(400)]
		public string EffettuatoDa
		{
			get
			{
				return this._effettuatoDa;
			}
			set
			{
				SetPropertyValue("EffettuatoDa", ref _effettuatoDa, value);
			}
		}

        private Decimal _importoComplessivo;
		[DisplayName("ImportoComplessivo")]
		public Decimal ImportoComplessivo
		{
			get
			{
				return this._importoComplessivo;
			}
			set
			{
				SetPropertyValue("ImportoComplessivo", ref _importoComplessivo, value);
			}
		}

        private string _note;
		[DisplayName("Note")]
		[Size(SizeAttribute.Unlimited)]
		public string Note
		{
			get
			{
				return this._note;
			}
			set
			{
				SetPropertyValue("Note", ref _note, value);
			}
		}

        private Fondo _fondo;
		[DisplayName("Fondo")]
		[Association("Fondo-Versamento")]
		public Fondo Fondo
		{
			get
			{
				return this._fondo;
			}
			set
			{
				SetPropertyValue("Fondo", ref _fondo, value);
			}
		}

        /// <summary>
        /// IncassoNumero and IncassoAnno together form RiferimentoIncasso, and the validator
        /// requires the year whenever the number is set.
        /// </summary>
        private Nullable<int> _incassoNumero;
		[DisplayName("IncassoNumero")]
		public Nullable<int> IncassoNumero
		{
			get
			{
				return this._incassoNumero;
			}
			set
			{
				SetPropertyValue("IncassoNumero", ref _incassoNumero, value);
			}
		}

        private Nullable<int> _incassoAnno;
		[DisplayName("IncassoAnno")]
		public Nullable<int> IncassoAnno
		{
			get
			{
				return this._incassoAnno;
			}
			set
			{
				SetPropertyValue("IncassoAnno", ref _incassoAnno, value);
			}
		}

        private string _informazioniPagamento;
		[System.ComponentModel.DisplayName("InformazioniPagamento")]
		[Size(400)]
		public string InformazioniPagamento
		{
			get
			{
				return this._informazioniPagamento;
			}
			set
			{
				SetPropertyValue("InformazioniPagamento", ref _informazioniPagamento, value);
			}
		}

        /// <summary>
        /// Affects only StatoRiconciliazioneEsteso, and only while no reconciliation exists yet.
        /// </summary>
        private bool _sospendiRiconciliazione;
		[System.ComponentModel.DisplayName("SospendiRiconciliazione")]
		public bool SospendiRiconciliazione
		{
			get
			{
				return this._sospendiRiconciliazione;
			}
			set
			{
				SetPropertyValue("SospendiRiconciliazione", ref _sospendiRiconciliazione, value);
			}
		}

        private Nullable<bool> _acconto;
		[System.ComponentModel.DisplayName("Acconto")]
		public Nullable<bool> Acconto
		{
			get
			{
				return this._acconto;
			}
			set
			{
				SetPropertyValue("Acconto", ref _acconto, value);
			}
		}

        private DisposizioneMav _disposizioneMav;
		[DisplayName("DisposizioneMav")]
		[Association("DisposizioneMav-Versamento")]
		public DisposizioneMav DisposizioneMav
		{
			get
			{
				return this._disposizioneMav;
			}
			set
			{
                base.SetPropertyValue("DisposizioneMav", ref _disposizioneMav, value);
			}
		}

        private LogRecord14 _logRecord14;
		[DisplayName("LogRecord14")]
		[Association("Versamento-Record14")]
		public LogRecord14 LogRecord14
		{
			get
			{
				return this._logRecord14;
			}
			set
			{
				SetPropertyValue("LogRecord14", ref _logRecord14, value);
			}
		}

        private Disposizione896 _disposizione896;
		[DisplayName("Disposizione896")]
		[Association("Disposizione896-Versamento")]
        public Disposizione896 Disposizione896
		{
			get
			{
				return this._disposizione896;
			}
			set
			{
				SetPropertyValue("Disposizione896", ref _disposizione896, value);
			}
		}

        private MobyPayBill _mobypayBill;
		[DisplayName("MobyPayBill")]
		[Association("MobyPayBill-Versamento")]
		public MobyPayBill MobyPayBill
		{
			get
			{
				return this._mobypayBill;
			}
			set
			{
				SetPropertyValue("MobyPayBill", ref _mobypayBill, value);
			}
		}

        private DilazioneRateCondomino _dilazione;
        [Association("DilazioneRateCondomino-Versamento")]
        public DilazioneRateCondomino Dilazione
        {
            get
            {
                return this._dilazione;
            }
            set
            {
                SetPropertyValue("Dilazione", ref _dilazione, value);
            }
        }

        private DistintaGestioneIncassi _distintaGestioneIncassi;
		[DisplayName("DistintaGestioneIncassi")]
		[Association("DistintaGestioneIncassi-Versamento")]
		public DistintaGestioneIncassi DistintaGestioneIncassi
		{
			get
			{
				return this._distintaGestioneIncassi;
			}
			set
			{
				SetPropertyValue("DistintaGestioneIncassi", ref _distintaGestioneIncassi, value);
			}
		}

        /// <summary>
        /// Nullable(false) makes this column NOT NULL, so the enum value is always stored.
        /// </summary>
        private MobypayStatoVersamento _mobypayStatoVersamento;
		[DisplayName("MobypayStatoVersamento")]
		[Nullable(false)]
		public MobypayStatoVersamento MobypayStatoVersamento
		{
			get
			{
				return this._mobypayStatoVersamento;
			}
			set
			{
				SetPropertyValue("MobypayStatoVersamento", ref _mobypayStatoVersamento, value);
			}
		}

        /// <summary>
        /// Aggregated makes the splits save and delete together with the payment. DeleteOnRemove
        /// deletes a split from the database when it is removed from this collection, instead of
        /// only unlinking it.
        /// </summary>
        [Aggregated]
        [Association("Versamento-RipartizioneVersamento")]
        [DeleteOnRemove]
        public XPCollection<RipartizioneVersamento> Ripartizioni
        {
            get
            {
                return GetCollection<RipartizioneVersamento>("Ripartizioni");
            }
        }

        [Aggregated]
        [Association("Versamento-RiconciliazioneVersamentoCbi")]
        [DeleteOnRemove]
        public XPCollection<RiconciliazioneVersamentoCbi> Riconciliazioni
        {
            get
            {
                return GetCollection<RiconciliazioneVersamentoCbi>("Riconciliazioni");
            }
        }

        /// <summary>
        /// Recomputed on every read by summing the splits' Importo, and an empty collection gives
        /// 0.
        /// </summary>
        public decimal TotaleRipartito
        {
            get
            {
                return Ripartizioni.Sum(x => x.Importo);
            }
        }
        /// <summary>
        /// Positive when less is split than was paid: an amount of 100 with splits of 80 gives 20,
        /// and IsSbilanciato is then true.
        /// </summary>
        public decimal Sbilancio
        {
            get
            {
                return this.ImportoComplessivo - this.TotaleRipartito;
            }
        }
        public bool IsSbilanciato
        {
            get
            {
                return Sbilancio != 0;
            }
        }
        /// <summary>
        /// Null unless both parts are set. The number comes first, so IncassoNumero 12 and
        /// IncassoAnno 7 give "12/7".
        /// </summary>
        public string RiferimentoIncasso
        {
            get
            {
                if (!IncassoAnno.HasValue || !IncassoNumero.HasValue)
                    return null;

                return string.Format("{0}/{1}", IncassoNumero, IncassoAnno);
            }
        }

        /// <summary>
        /// Subtracts the credit side and adds back the debit side of every reconciliation: an
        /// amount of 100 with ImportoAvere totalling 70 and ImportoDare totalling 10 leaves 100 -
        /// 70 + 10 = 40. With no reconciliations it equals ImportoComplessivo.
        /// </summary>
        public decimal ImportoDaRiconciliare
        {
            get
            {
                return ImportoComplessivo - Riconciliazioni.Sum(x => x.ImportoAvere) + Riconciliazioni.Sum(x => x.ImportoDare);
            }
        }

        /// <summary>
        /// The Sospesa state shows only while nothing is reconciled. Once any reconciliation
        /// exists, the flag is ignored and StatoRiconciliazioneUtils maps the state from
        /// StatoRiconciliazione.
        /// </summary>
        public StatoRiconciliazioneEsteso StatoRiconciliazioneEsteso
        {
            get
            {
                if (_sospendiRiconciliazione && Riconciliazioni.Count == 0)
                    return StatoRiconciliazioneEsteso.Sospesa;
                else 
                    return StatoRiconciliazioneUtils.GetStatoEsteso(this.StatoRiconciliazione);
            }
        }

        /// <summary>
        /// Compares the amount with the sum of the reconciliations' Importo, not with the
        /// Avere/Dare split that ImportoDaRiconciliare uses. A nonzero amount with no
        /// reconciliations gives Nessuno, and an equal sum gives Ok. A sum that has not yet reached
        /// the amount, in the amount's own sign, gives Warning; a sum that goes past it gives
        /// Errore.
        /// </summary>
        public StatoRiconciliazione StatoRiconciliazione
        {
            get
            {
                //vengono considerati OK anche i versamenti che non necessitano di riconciliazione
                if (ImportoComplessivo != 0m && Riconciliazioni.Count == 0)
                    return StatoRiconciliazione.Nessuno;

                decimal sommaRiconciliazioni =  Riconciliazioni.Sum(x => x.Importo);
                if (ImportoComplessivo == sommaRiconciliazioni)
                    return StatoRiconciliazione.Ok;

                // With a negative amount, -100 against -60 gives Warning and against -120 falls
                // through to Errore. With a zero or positive amount, 100 against 60 gives Warning
                // and against 120 gives Errore.
                if (ImportoComplessivo < 0m && ImportoComplessivo < sommaRiconciliazioni)
                    return StatoRiconciliazione.Warning;
                if (ImportoComplessivo >= 0m && ImportoComplessivo > sommaRiconciliazioni)
                    return StatoRiconciliazione.Warning;

                return StatoRiconciliazione.Errore;
            }
        }

        /// <summary>
        /// A plain auto-property: it does not go through SetPropertyValue, so XPO raises no change
        /// notification for it.
        /// </summary>
        public decimal? ImportoInDistinta { get; set; }

        /// <summary>
        /// MAV is checked before 896, so a payment linked to both reports "MAV". Any other source,
        /// a MobyPay bill included, gives "-".
        /// </summary>
        public string VersamentoOrigin
        {
            get
            {
                var v = this;

                if (v.DisposizioneMav != null)
                    return "MAV";
                if (v.Disposizione896 != null)
                    return "896";
                else
                    return "-";
            }

        }
    }

    public class VersamentoValidator : AbstractValidator<Versamento>
    {
        public VersamentoValidator()
        {
            RuleFor(x => x.Soggetto).NotNull();
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.Data).NotNull();
            // Mirrors the Size(400) column limit on EffettuatoDa.
            RuleFor(x => x.EffettuatoDa).Length(0, 400);
            // Keeps RiferimentoIncasso complete: a number without a year fails validation, while a
            // year without a number is accepted.
            When(x => x.IncassoNumero.HasValue, () =>
            {
                RuleFor(x => x.IncassoAnno).NotNull();
            });
        }
    }
}
