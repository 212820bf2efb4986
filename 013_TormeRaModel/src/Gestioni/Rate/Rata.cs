/*
 * Persists one instalment owed by the holder of a property unit, together with its payment
 * allocations, notices, reminders, payment dispositions and legal cases. The amount is split into
 * base amount, rounding and adjustment. The total and the paid amount are XPO persistent aliases,
 * so they can be evaluated in criteria as well as on the object, and the balance is derived from
 * them. The date-bounded variants instead filter the loaded allocations in memory by payment date.
 * Before deletion, every live allocation is moved into an advance (Acconto) allocation on the same
 * payment, and the status getters read the sign of the total, the balance and the due date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Gestioni.Avvisi;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate.Dilazione;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Gestioni.Subentri;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Mav;
using TormeRa.Model.TD896;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using TormeRa.Common.Interfaces;

namespace TormeRa.Model.Gestioni.Rate
{
    /// <summary>
    /// The validation rules live in RataValidator, attached through the FluentValidation attribute
    /// rather than called from this class.
    /// </summary>
    [Validator(typeof(RataValidator))]
    public class Rata : ConvertedEntity<Guid>, ILookupItem
    {
        /// <summary>
        /// The backing fields are written only through SetPropertyValue in the property setters, so
        /// XPO records each change for saving.
        /// </summary>
        private DateTime _dataScadenza;
        private string _descrizione;
        private string _descrizioneBreve;
        private string _note;
        private TipoRata _tipo;
        private decimal _importo;
        private decimal _arrotondamenti;
        private decimal _conguaglio;
        private bool _detrazione;
        private IntestatarioUnitaImmobiliare _intestatario;
        private GruppoRate _gruppo;
        private Preventivo _preventivo;
        private int _numeroRataPreventivo;
        private DilazioneRateCondomino _dilazioneAssociata;
        private Guid _mobyPayBill;
        private decimal _mobyPayAmount;
        private string _mobyPayPaymentResult;

        /// <summary>
        /// Because this is an XPO expression, the total can also be used in queries. Example:
        /// Importo 100, Arrotondamenti 0.02 and Conguaglio -10 give 90.02.
        /// </summary>
        [PersistentAlias("Importo + Arrotondamenti + Conguaglio")]
        public decimal TotaleRata => Convert.ToDecimal(EvaluateAlias(nameof(TotaleRata)));

        /// <summary>
        /// IsNull turns the null sum of an empty collection into 0, so Convert.ToDecimal returns 0
        /// when nothing is paid.
        /// </summary>
        [PersistentAlias("IsNull(Versamenti.Sum(Importo), 0m)")]
        public decimal TotaleVersato => Convert.ToDecimal(EvaluateAlias(nameof(TotaleVersato)));

        /// <summary>
        /// Example: a total of 90.02 with 50 paid leaves 40.02. The result goes negative when more
        /// than the total has been paid.
        /// </summary>
        public decimal Residuo => TotaleRata - TotaleVersato;

        /// <summary>
        /// A live allocation is matched to an existing Acconto allocation of the same payment whose
        /// holder Id equals this instalment's holder. If none exists, one is created for the
        /// allocation's own holder. The allocation's amount is then added to it. Example: a payment
        /// of 120, split 100 to this instalment and 20 already in Acconto, ends with an Acconto of
        /// 120.
        /// </summary>
        protected override void OnDeleting()
        {
            // Allocations flagged IsDeleted are skipped throughout, so only live ones are moved
            // and removed. The outer loop repeats until none remain.
            while (Versamenti.Where(rv => !rv.IsDeleted).Count() > 0)
            {
                foreach (RipartizioneVersamento rip in Versamenti.Where(rv => !rv.IsDeleted))
                {
                    var destinazione = rip.Versamento.Ripartizioni.Where(rv => !rv.IsDeleted).FirstOrDefault(rv =>
                        rv.TipoVersamento == TipoVersamento.Acconto && rv.Intestatario.Id == Intestatario.Id);
                    // The new Acconto allocation is attached to the same payment, so the moved
                    // money stays on that payment.
                    if (destinazione == null)
                    {
                        destinazione = new RipartizioneVersamento(Session)
                        {
                            Intestatario = rip.Intestatario,
                            TipoVersamento = TipoVersamento.Acconto,
                            Versamento = rip.Versamento
                        };
                        rip.Versamento.Ripartizioni.Add(destinazione);
                    }

                    destinazione.Importo += rip.Importo;
                }

                // Each pass takes the first live item from a fresh list, because Remove changes
                // the collection being filtered. DeleteOnRemove on the association also deletes
                // each removed allocation.
                while (Versamenti.Where(rv => !rv.IsDeleted).Count() > 0)
                {
                    Versamenti.Remove(Versamenti.Where(rv => !rv.IsDeleted).ToList()[0]);
                }
            }

            // The base deletion runs only after the paid money has been moved off this instalment.
            base.OnDeleting();
        }

        /// <summary>
        /// This sums the loaded allocations in memory, counting payments dated on or before the
        /// reference date. An empty collection gives 0.
        /// </summary>
        public decimal GetVersatoAl(DateTime dataRiferimento)
        {
            return Versamenti.Where(v => v.Versamento.Data <= dataRiferimento).Sum(v => v.Importo);
        }

        /// <summary>
        /// Payments are excluded by matching Id. An empty exclusion list excludes nothing, and the
        /// list must not be null.
        /// </summary>
        public decimal GetVersatoAl(DateTime dataRiferimento, List<Versamento> versamentiDaEscludere)
        {
            return Versamenti
                .Where(v => versamentiDaEscludere.All(x => x.Id != v.Versamento.Id) && v.Versamento.Data <= dataRiferimento)
                .Sum(v => v.Importo);
        }
        
        /// <summary>
        /// Example: a total of 90 with 60 paid up to the reference date gives 30. Later payments
        /// are ignored, so the result can be higher than Residuo.
        /// </summary>
        public decimal GetResiduoAl(DateTime dataRiferimento)
        {
            return TotaleRata - GetVersatoAl(dataRiferimento);
        }

        public decimal GetResiduoAl(DateTime dataRiferimento, List<Versamento> versamentiDaEscludere)
        {
            return TotaleRata - GetVersatoAl(dataRiferimento, versamentiDaEscludere);
        }

        /// <summary>
        /// This returns the latest generation date among the groups of all linked notices, or null
        /// when no notice is linked.
        /// </summary>
        public DateTime? GetUltimaDataInvioAvviso()
        {
            if (Avvisi.Count == 0) return null;
            return Avvisi.Max(a => a.Avviso.GruppoAvvisi.DataGenerazione);
        }

        /// <summary>
        /// The fallback order is the holder's own payment mode, then the condominium's default,
        /// then Bonifico. The holder, its Gestione and the Condominio must be set.
        /// </summary>
        public ModalitaPagamento GetModalitaPagamento()
        {
            return Intestatario.ModalitaPagamento ?? Intestatario.Gestione.Condominio.ModalitaPagamentoPredefinita ??
                   ModalitaPagamento.Bonifico;
        }

        /// <summary>
        /// This becomes true once any notice is linked to the instalment.
        /// </summary>
        public bool Avvisata => Avvisi.Count > 0;

        /// <summary>
        /// The most recent disposition is the one whose sending batch has the latest creation date.
        /// The result is null when there are no dispositions.
        /// </summary>
        public StatoMav? StatoUltimoMav
        {
            get
            {
                if (DisposizioniMav.Count == 0) return null;
                var disposizione = DisposizioniMav.OrderByDescending(d => d.DisposizioneMav.InvioMav.DataCreazione)
                    .Select(d => d.DisposizioneMav)
                    .FirstOrDefault();
                return disposizione?.Stato;
            }
        }

        /// <summary>
        /// This uses the same latest-by-batch-creation selection as StatoUltimoMav, applied to the
        /// 896 dispositions.
        /// </summary>
        public Stato896? StatoUltimo896
        {
            get
            {
                if (Disposizioni896.Count == 0) return null;
                var disposizione = Disposizioni896.OrderByDescending(d => d.Disposizione896.Invio896.DataCreazione)
                    .Select(d => d.Disposizione896)
                    .FirstOrDefault();
                return disposizione?.Stato;
            }
        }

        /// <summary>
        /// This uses the same selection as StatoUltimoMav but returns the disposition's Codice
        /// instead of its state.
        /// </summary>
        public string codiceUltimoMav
        {
            get
            {
                if (DisposizioniMav.Count == 0) return null;
                var disposizione = DisposizioniMav.OrderByDescending(d => d.DisposizioneMav.InvioMav.DataCreazione)
                    .Select(d => d.DisposizioneMav)
                    .FirstOrDefault();
                return disposizione?.Codice;
            }
        }

        /// <summary>
        /// This uses the same selection as StatoUltimo896 but returns the disposition's Codice.
        /// </summary>
        public string codiceUltimo896
        {
            get
            {
                if (Disposizioni896.Count == 0) return null;
                var disposizione = Disposizioni896.OrderByDescending(d => d.Disposizione896.Invio896.DataCreazione)
                    .Select(d => d.Disposizione896)
                    .FirstOrDefault();
                return disposizione?.Codice;
            }
        }

        /// <summary>
        /// A legal case counts as open while it is a Decreto or a MessaInMora with no closing date.
        /// Other case types are ignored.
        /// </summary>
        public bool PraticaLegaleInCorso => Pratiche.Any(x =>
            (x.Pratica.TipoPratica == TipoPratica.Decreto || x.Pratica.TipoPratica == TipoPratica.MessaInMora) &&
            !x.Pratica.DataChiusuraPratica.HasValue);

        /// <summary>
        /// When both kinds are open at once, Decreto takes priority over MessaInMora.
        /// </summary>
        public TipoPratica? TipoPraticaLegaleInCorso
        {
            get
            {
                if (!PraticaLegaleInCorso) return null;
                if (Pratiche.Any(x => x.Pratica.TipoPratica == TipoPratica.Decreto && !x.Pratica.DataChiusuraPratica.HasValue))
                {
                    return TipoPratica.Decreto;
                }
                else
                {
                    return TipoPratica.MessaInMora;
                }
            }
        }

        /// <summary>
        /// The text is the due date as day/month/year, the description, the holder's description,
        /// and the euro amount with two decimals. The decimal separator follows the current
        /// culture.
        /// </summary>
        public string DescrizioneLookup
        {
            get
            {
                return $"{DataScadenza:dd/MM/yyyy} {Descrizione} {Intestatario.Descrizione} € {Importo:0.00}";
            }
        }

        /// <summary>
        /// A zero Importo returns null even when rounding or adjustment are non-zero. A negative
        /// total is a credit. Example: a total of -50 with -20 paid leaves a balance of -30, which
        /// is above -50, so the credit is partly available; paying -50 leaves 0, so the credit is
        /// finished.
        /// </summary>
        public StatoPagamentoRata? GetStatoPagamentoRata()
        {
            if (this.Importo == 0) return null;
            if (this.TotaleRata < 0)
            {
                if (this.Residuo == 0) return StatoPagamentoRata.CreditoFinito;
                // For a credit, a balance above the total means only part has been shared out; a
                // balance at or below the total is still available in full.
                if (this.Residuo > this.TotaleRata) return StatoPagamentoRata.CreditoDisponibileParziale;
                return StatoPagamentoRata.CreditoDisponibile;
            }
            else
            {
                // An overpaid instalment (negative balance) counts as paid.
                if (this.Residuo <= 0) return StatoPagamentoRata.Pagata;
                // An unpaid instalment is overdue only from the day after its due date; on the due
                // date itself it is not.
                if (this.DataScadenza < DateTime.Today) return StatoPagamentoRata.Scaduta;
                // The check excludes the due date itself. Example: an instalment due in 10 days is
                // InScadenza. One due exactly 30 days from today is DaPagare, because the due date
                // minus 30 equals today rather than preceding it. One due today is also DaPagare.
                if ((this.DataScadenza.AddDays(-30) < DateTime.Today) && (this.DataScadenza.Date != DateTime.Today)) return StatoPagamentoRata.InScadenza;
                return StatoPagamentoRata.DaPagare;
            }
        }

        /// <summary>
        /// Valore non persistente, utilizzato per contenere il valore della morosità per questa
        /// rata.
        /// </summary>
        [NonPersistent]
        public decimal Morosita { get; set; }

        /// <summary>
        /// Valori non persistenti (come Morosita), per contenere carico bloccato, mora e interessi
        /// legali residui della rata calcolati da chi li usa (RataCollection li somma).
        /// </summary>
        [NonPersistent]
        public decimal ImportoCaricoBloccato { get; set; }
        [NonPersistent]
        public decimal ImportoMoraRimanente { get; set; }
        [NonPersistent]
        public decimal ImportoInteressiLegaleRimanente { get; set; }

        public Rata() : base() { }
        public Rata(Session session) : base(session) { }
        /// <summary>
        /// XPO calls AfterConstruction for newly created objects, so only new instalments start
        /// with NumeroRataPreventivo set to -1.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            NumeroRataPreventivo = -1;
        }

        [ValueConverter(typeof(StripTimeConverter))]
        [DisplayName("DataScadenza")]
        public DateTime DataScadenza
        {
            get { return _dataScadenza; }
            set { SetPropertyValue("DataScadenza", ref _dataScadenza, value); }
        }
        /// <summary>
        /// Size limits the length of the persisted column.
        /// </summary>
        [Size(400)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }
        [Size(25)]
        [DisplayName("DescrizioneBreve")]
        public string DescrizioneBreve
        {
            get { return _descrizioneBreve; }
            set { SetPropertyValue("DescrizioneBreve", ref _descrizioneBreve, value); }
        }
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue("Note", ref _note, value); }
        }
        [DisplayName("Tipo")]
        public TipoRata Tipo
        {
            get { return _tipo; }
            set { SetPropertyValue<TipoRata>("Tipo", ref _tipo, value); }
        }
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }
        /// <summary>
        /// Aggregated with DeleteOnRemove makes these partial amounts owned by the instalment, and
        /// removing one from the collection deletes it.
        /// </summary>
        [Aggregated, Association("Rata-RataParzialeImporto"), DeleteOnRemove]
        public XPCollection<RataParzialeImporto> ImportoParziali
        {
            get { return GetCollection<RataParzialeImporto>("ImportoParziali"); }
        }
        [DisplayName("Arrotondamenti")]
        public decimal Arrotondamenti
        {
            get { return _arrotondamenti; }
            set { SetPropertyValue("Arrotondamenti", ref _arrotondamenti, value); }
        }
        [DisplayName("Conguaglio")]
        public decimal Conguaglio
        {
            get { return _conguaglio; }
            set { SetPropertyValue("Conguaglio", ref _conguaglio, value); }
        }
        [DisplayName("Detrazione")]
        public bool Detrazione
        {
            get { return _detrazione; }
            set { SetPropertyValue("Detrazione", ref _detrazione, value); }
        }
        [DisplayName("Intestatario")]
        [Association("IntestatarioUnitaImmobiliare-Rata")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue<IntestatarioUnitaImmobiliare>("Intestatario", ref _intestatario, value); }
        }
        [DisplayName("Gruppo")]
        [Association("GruppoRate-Rata")]
        public GruppoRate Gruppo
        {
            get { return _gruppo; }
            set { SetPropertyValue<GruppoRate>("Gruppo", ref _gruppo, value); }
        }
        [DisplayName("Preventivo")]
        [Association("Preventivo-Rata")]
        public Preventivo Preventivo
        {
            get { return _preventivo; }
            set { SetPropertyValue<Preventivo>("Preventivo", ref _preventivo, value); }
        }
        /// <summary>
        /// This has no association; it is a plain persisted number that starts at -1 for new
        /// objects.
        /// </summary>
        public int NumeroRataPreventivo
        {
            get => _numeroRataPreventivo;
            set { SetPropertyValue(nameof(NumeroRataPreventivo), ref _numeroRataPreventivo, value); }
        }

        [Association("DilazioneRateCondomino-Rata")]
        public DilazioneRateCondomino DilazioneAssociata
        {
            get => _dilazioneAssociata;
            set { SetPropertyValue(nameof(DilazioneAssociata), ref _dilazioneAssociata, value); }
        }
        /// <summary>
        /// OnDeleting moves these allocations into Acconto and removes them, and the paid totals
        /// are summed from them.
        /// </summary>
        [Aggregated, Association("Rata-RipartizioneVersamento"), DeleteOnRemove]
        public XPCollection<RipartizioneVersamento> Versamenti => GetCollection<RipartizioneVersamento>(nameof(Versamenti));
        [Aggregated, Association("Rata-AvvisoRata"), DeleteOnRemove]
        public XPCollection<AvvisoRata> Avvisi => GetCollection<AvvisoRata>(nameof(Avvisi));
        [Aggregated, Association("Rata-SollecitoRata"), DeleteOnRemove]
        public XPCollection<SollecitoRata> Solleciti => GetCollection<SollecitoRata>(nameof(Solleciti));
        /// <summary>
        /// Unlike the collections around it, this association lacks Aggregated and DeleteOnRemove.
        /// </summary>
        [Association("Rata-RataSubentro")]
        public XPCollection<RataSubentro> RateSubentro => GetCollection<RataSubentro>(nameof(RateSubentro));
        [Aggregated, Association("Rata-RataDisposizioneMav"), DeleteOnRemove]
        public XPCollection<RataDisposizioneMav> DisposizioniMav => GetCollection<RataDisposizioneMav>(nameof(DisposizioniMav));
        [Aggregated, Association("Rata-RataDisposizione896"), DeleteOnRemove]
        public XPCollection<RataDisposizione896> Disposizioni896 => GetCollection<RataDisposizione896>(nameof(Disposizioni896));
        /// <summary>
        /// OnDeleting neither moves nor removes these links, and the legal-case properties read
        /// them.
        /// </summary>
        [Association("Rata-RataPratica")]
        public XPCollection<RataPratica> Pratiche => GetCollection<RataPratica>(nameof(Pratiche));
        public Guid MobyPayBill
        {
            get => _mobyPayBill;
            set { SetPropertyValue(nameof(MobyPayBill), ref _mobyPayBill, value); }
        }
        [DisplayName("MobyPayAmount")]
        public decimal MobyPayAmount
        {
            get => _mobyPayAmount;
            set { SetPropertyValue(nameof(MobyPayAmount), ref _mobyPayAmount, value); }
        }
        /// <summary>
        /// The payment result is persisted with a length limit of 25.
        /// </summary>
        [Size(25)]
        [DisplayName("MobyPayPaymentResult")]
        public string MobyPayPaymentResult
        {
            get => _mobyPayPaymentResult;
            set { SetPropertyValue(nameof(MobyPayPaymentResult), ref _mobyPayPaymentResult, value); }
        }
    }
}
