/*
 * Persists a condominium payment as an XPO entity: amount, date, type, method, and links to a
 * fund, a bank transfer and an F24 model, plus collections of paid invoice deadlines, covered
 * expenses, fund movement groups and CBI reconciliations. Residual amount, amount moved to the
 * fund, reconciliation status and descriptive texts are all computed on read from those
 * collections rather than stored. Deletion is refused while expenses are linked, and the fund
 * movement groups are detached before the base deletion runs. The Bonifico link is kept one-to-one
 * by hand, writing the back reference on the transfer side, unlike the other references, which
 * rely on XPO associations.
 */
using System.ComponentModel;

namespace TormeRa.Model.Pagamenti
{
    using System;
    using System.Linq;
    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Common.Extensions;
    using TormeRa.Common.ValueConverters;
    using Condomini;
    using Condomini.Fondi;
    using DevExpress.Xpo;
    using Fatture;
    using FluentValidation.Attributes;
    using Movimenti;
    using Pagamenti.Bonifici;
    using Pagamenti.F24;
    using Spese;

    [Validator(typeof(PagamentoValidator))]
    public class Pagamento : ConvertedEntity<Guid>
    {
        private Condominio _condominio;
        private bool _sospendiRegistrazionePagamento;
        DateTime _dataPagamento;
        decimal _importo;
        string _descrizione;
        string _note;
        private Fondo _fondo;
        private string _numeroAssegno;
        private TipoPagamento _tipo;
        private MetodoPagamento _metodo;
        bool _ImportatoDaTools;
        private bool _sospendiRiconciliazione;
        Bonifico _bonifico;
        private ModelloF24 _modelloF24;
        private bool _pagamentoCreditiImposta;

        /// <summary>
        /// Creates an instance with no session; the Session overload binds the object to an XPO
        /// session for loading and saving.
        /// </summary>
        public Pagamento()
        {
        }

        public Pagamento(Session session) : base(session)
        { }

        #region Proprietà
        /// <summary>
        /// XPO keeps this reference and the matching collection on Condominio in step through the
        /// shared association name.
        /// </summary>
        [Association("Condominio-Pagamento")]
        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set
            {
                SetPropertyValue(nameof(Condominio), ref _condominio, value);
            }
        }

        [DisplayName("SospendiRegistrazionePagamento")]
        public bool SospendiRegistrazionePagamento
        {
            get => _sospendiRegistrazionePagamento;
            set => SetPropertyValue(nameof(SospendiRegistrazionePagamento), ref _sospendiRegistrazionePagamento, value);
        }

        [DisplayName("DataPagamento")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataPagamento
        {
            get { return _dataPagamento; }
            set
            {
                SetPropertyValue(nameof(DataPagamento), ref _dataPagamento, value);
            }
        }

        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set
            {
                SetPropertyValue(nameof(Importo), ref _importo, value);
            }
        }

        [DisplayName("Descrizione")]
        [Size(400)]
        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
            }
        }

        [DisplayName("Note")]
        [Size(SizeAttribute.Unlimited)]
        public string Note
        {
            get { return _note; }
            set
            {
                SetPropertyValue(nameof(Note), ref _note, value);
            }
        }

        [Association("Fondo-Pagamento")]
        [DisplayName("Fondo")]
        public Fondo Fondo
        {
            get { return _fondo; }
            set
            {
                SetPropertyValue(nameof(Fondo), ref _fondo, value);
            }
        }

        [DisplayName("NumeroAssegno")]
        [Size(30)]
        public string NumeroAssegno
        {
            get { return _numeroAssegno; }
            set
            {
                SetPropertyValue(nameof(NumeroAssegno), ref _numeroAssegno, value);
            }
        }

        [DisplayName("Tipo")]
        public TipoPagamento Tipo
        {
            get { return _tipo; }
            set
            {
                SetPropertyValue(nameof(Tipo), ref _tipo, value);
            }
        }

        [DisplayName("Metodo")]
        public MetodoPagamento Metodo
        {
            get { return _metodo; }
            set
            {
                SetPropertyValue(nameof(Metodo), ref _metodo, value);
            }
        }

        [DisplayName("ImportatoDaTools")]
        public bool ImportatoDaTools
        {
            get { return _ImportatoDaTools; }
            set
            {
                SetPropertyValue(nameof(ImportatoDaTools), ref _ImportatoDaTools, value);
            }
        }

        [System.ComponentModel.DisplayName("SospendiRiconciliazione")]
        public bool SospendiRiconciliazione
        {
            get { return _sospendiRiconciliazione; }
            set { SetPropertyValue(nameof(SospendiRiconciliazione), ref _sospendiRiconciliazione, value); }
        }

        /// <summary>
        /// Aggregated with DeleteOnRemove: these deadline links are deleted with the payment and
        /// also when removed from the collection.
        /// </summary>
        [Association("Pagamento-PagamentoScadenzaFattura")]
        [DeleteOnRemove]
        [Aggregated()]
        public XPCollection<PagamentoScadenzaFattura> PagamentiScadenzeFattura => GetCollection<PagamentoScadenzaFattura>(nameof(PagamentiScadenzeFattura));

        /// <summary>
        /// Not aggregated; OnDeleting refuses to delete the payment while this collection holds any
        /// item.
        /// </summary>
        [Association("Pagamento-PagamentoSpesa")]
        public XPCollection<PagamentoSpesa> PagamentiSpesa => GetCollection<PagamentoSpesa>(nameof(PagamentiSpesa));

        [DisplayName("Bonifico")]
        public Bonifico Bonifico
        {
            get { return _bonifico; }
            set
            {
                // Returning on an unchanged value also ends any write-back loop if the transfer's
                // Pagamento setter assigns this property in turn.
                if (_bonifico == value)
                {
                    return;
                }

                var bonificoOld = _bonifico;
                _bonifico = value;

                // While XPO loads the object only the field is filled, so loading neither touches
                // the transfer nor raises change notifications.
                if (IsLoading)
                {
                    return;
                }

                // The old transfer is detached only if it still points here, so a transfer already
                // moved to another payment is left alone.
                if (bonificoOld != null && bonificoOld.Pagamento == this)
                {
                    bonificoOld.Pagamento = null;
                }

                if (_bonifico != null)
                {
                    _bonifico.Pagamento = this;
                }

                // Change notification is raised by hand because this setter does not go through
                // SetPropertyValue.
                OnChanged(nameof(Bonifico));
            }
        }

        [Association("ModelloF24-Pagamento")]
        [DisplayName("ModelloF24")]
        public ModelloF24 ModelloF24
        {
            get => _modelloF24;
            set => SetPropertyValue<ModelloF24>(nameof(ModelloF24), ref _modelloF24, value);
        }

        [DisplayName("PagamentoCreditiImposta")]
        public bool PagamentoCreditiImposta
        {
            get => _pagamentoCreditiImposta;
            set => SetPropertyValue(nameof(PagamentoCreditiImposta), ref _pagamentoCreditiImposta, value);
        }

        /// <summary>
        /// Movement groups that move part of the amount to a fund; ImportoGiratoAFondo and
        /// GetMovimento read from here.
        /// </summary>
        [Association("Pagamento-GruppoMovimenti")]
        [DeleteOnRemove]
        [Aggregated]
        public XPCollection<GruppoMovimenti> MovimentiAFondo => GetCollection<GruppoMovimenti>(nameof(MovimentiAFondo));

        [Association("Pagamento-RiconciliazionePagamentoCbi")]
        [DeleteOnRemove]
        [Aggregated]
        public XPCollection<RiconciliazionePagamentoCbi> Riconciliazioni => GetCollection<RiconciliazionePagamentoCbi>(nameof(Riconciliazioni));
        #endregion

        /// <summary>
        /// Throws ModelException while any expense is linked; otherwise passes MovimentiAFondo to
        /// RimuoviRelazione before the base deletion, so the groups are handled first.
        /// </summary>
        protected override void OnDeleting()
        {
            if (PagamentiSpesa.Count > 0)
            {
                throw new ModelException(this, "Pagamento con spese collegate");
            }

            RimuoviRelazione(MovimentiAFondo);
            base.OnDeleting();
        }

        /// <summary>
        /// Rebuilds Descrizione from the distinct invoices behind the paid deadlines, sorted by
        /// supplier name and joined with " // "; it becomes null when there are no deadlines or
        /// none has an invoice.
        /// </summary>
        public void CompilaDescrizioneDaScadenze()
        {
            if (!PagamentiScadenzeFattura.Any())
            {
                Descrizione = null;
                return;
            }

            var fatture = PagamentiScadenzeFattura.Select(p => p.Scadenza.Fattura).Distinct().ToList();
            if (fatture.All(x => x == null))
            {
                Descrizione = null;
                return;
            }

            // An invoice with blank notes leaves a trailing space that SafeTrim removes; Aggregate
            // has at least one element here because the all-null case already returned.
            Descrizione = fatture.Where(x => x != null).OrderBy(x => x.Fornitore.Denominazione)
                .Select(x => string.Format("{0} Fatt. {1} del {2:dd/MM/yyyy} Pr. {3} {4}", x.Fornitore.Denominazione, x.NumeroFattura, x.DataFattura, x.NumeroAnnoProtocollo, string.IsNullOrWhiteSpace(x.Note) ? "" : string.Format("({0})", x.Note)).SafeTrim())
                .Aggregate((current, next) => current + " // " + next)
                .SafeLeft(400);
        }

        /// <summary>
        /// Unlike the description, this writes one entry per deadline with no de-duplication and no
        /// truncation, since Note has unlimited size.
        /// </summary>
        public void CompilaNoteConScadenzePagate()
        {
            if (!PagamentiScadenzeFattura.Any())
            {
                Note = null;
                return;
            }

            Note = PagamentiScadenzeFattura.Select(x => $"{x.Scadenza.TipoScadenza} FATT. {x.Scadenza.Fattura.NumeroFattura} DEL {x.Scadenza.Fattura.DataFattura:dd/MM/yy} PR.{x.Scadenza.Fattura.NumeroProtocollo}/{x.Scadenza.Fattura.AnnoProtocollo}")
                .Aggregate((current, next) => current + " // " + next);
        }

        /// <summary>
        /// Amount not yet used by expenses or fund transfers, e.g. Importo 1000, expenses 600,
        /// moved to fund 150 gives 250.
        /// </summary>
        public decimal GetResiduoUtilizzabile()
        {
            return Importo
                   - PagamentiSpesa.Sum(x => x.Importo)
                   - ImportoGiratoAFondo;
        }

        /// <summary>
        /// Descrizione profilata per essere utilizzata durante il passaggio degli importi al fondo patrimoniale
        /// </summary>
        public string DescrizioneFondoPatrimoniale
        {
            // Falls back in order: explicit Descrizione, the placeholder when there are no
            // expenses, non-blank expense descriptions joined with " // ", then supplier names,
            // then the placeholder again.
            get
            {
                if (!string.IsNullOrWhiteSpace(Descrizione))
                {
                    return Descrizione;
                }
                
                if (PagamentiSpesa?.Count == 0)
                {
                    return "INDICARE DESCRIZIONE PAGAMENTO";
                }
                
                var spese = PagamentiSpesa?.Where(p => !string.IsNullOrWhiteSpace(p.Spesa?.Descrizione)).Select(p => p.Spesa.Descrizione).ToList();
                if (spese != null && spese.Any())
                {
                    return spese.Aggregate((current, next) => current + " // " + next);
                }

                // Only invoice and manual supplier expenses contribute a supplier; an empty result
                // fails the next check and reaches the placeholder.
                var infoFornitori = PagamentiSpesa?.Where(p => p.Spesa is SpesaFattura || p.Spesa is SpesaManualeFornitore).Select(p => p.Spesa.InfoFornitore).Where(x => x != null).ToList();
                if (infoFornitori?.Count != 0)
                {
                    return infoFornitori.Select(f => f.Denominazione).Aggregate((current, next) => current + " // " + next);
                }

                return "INDICARE DESCRIZIONE PAGAMENTO";
            }
        }

        /// <summary>
        /// Sums Avere minus Dare over every movement of every group, e.g. movements with Avere 200
        /// and Dare 50 give 150.
        /// </summary>
        public decimal ImportoGiratoAFondo => MovimentiAFondo.Sum(x => x.Movimenti.Sum(m => m.Avere - m.Dare));

        /// <summary>
        /// Lists the distinct suppliers of the deadlines' invoices, separated by commas, or a
        /// placeholder when there are no deadlines.
        /// </summary>
        public string GetFornitoriScadenze()
        {
            if (PagamentiScadenzeFattura.Count == 0)
            {
                return "<nessun fornitore>";
            }

            return PagamentiScadenzeFattura.Select(p => p.Scadenza.Fattura.Fornitore).Distinct().Select(f => f.Denominazione)
                .Aggregate((current, next) => current + ", " + next);
        }

        /// <summary>
        /// An explicit Descrizione wins; otherwise a heading chosen by Metodo is followed by one
        /// line per supplier listing that supplier's invoices. A Metodo not in the switch leaves
        /// the heading empty.
        /// </summary>
        public string GetDescrizioneAutomatica()
        {
            if (!string.IsNullOrWhiteSpace(Descrizione))
            {
                return Descrizione;
            }

            var descrizioneAutomatica = string.Empty;
            switch (Metodo)
            {
                case MetodoPagamento.Manuale:
                    descrizioneAutomatica += string.Format("Pagamento manuale {0}", Tipo);
                    break;
                case MetodoPagamento.Bonifico:
                    descrizioneAutomatica += string.Format("Bonifico");
                    break;
                case MetodoPagamento.F24:
                    descrizioneAutomatica += string.Format("Pagamento F24");
                    break;
                case MetodoPagamento.F24VersamentiEccesso:
                    descrizioneAutomatica += string.Format("Pagamento F24 - Utilizzo versamenti in eccesso");
                    break;
            }

            var fatture = PagamentiScadenzeFattura.Select(p => p.Scadenza.Fattura).Distinct().ToList();
            if (fatture.Any(x => x != null))
            {
                // Invoices are grouped by supplier and the groups are ordered by supplier name,
                // with an empty string as the sort key for a missing supplier.
                foreach (var fornitori in fatture.Where(f => f != null).GroupBy(f => f.Fornitore).Select(fG => fG).OrderBy(x => x.Key != null ? x.Key.Denominazione : "").ToList())
                {
                    descrizioneAutomatica += "\n" + fornitori.Key.Denominazione + " (" +
                                                           fornitori.Select(
                                                                   x =>
                                                                       string.Format("F.{0} D.{1:dd/MM/yyyy} P.{2}", x.NumeroFattura, x.DataFattura, x.NumeroAnnoProtocollo).SafeTrim())
                                                               .Aggregate((cur, next) => cur + " // " + next) + ")";
                }
            }

            return descrizioneAutomatica;
        }

        /// <summary>
        /// Returns the first fund movement group, or null when none exists.
        /// </summary>
        public GruppoMovimenti GetMovimento()
        {
            return MovimentiAFondo.FirstOrDefault();
        }

        /// <summary>
        /// The € sign is a literal in the format; the number gets grouping separators and two
        /// decimals according to the current culture.
        /// </summary>
        public string RiferimentiPagamento => $"{Metodo} del {DataPagamento:dd/MM/yyyy} di {Importo:€ #,##0.00}";

        /// <summary>
        /// Each reconciliation's ImportoDare lowers what is left and its ImportoAvere raises it,
        /// e.g. Importo 500 with 300 in dare leaves 200.
        /// </summary>
        public decimal ImportoDaRiconciliare => Importo - Riconciliazioni.Sum(x => x.ImportoDare) + Riconciliazioni.Sum(x => x.ImportoAvere);

        public StatoRiconciliazioneEsteso StatoRiconciliazioneEsteso
        {
            get
            {
                // The suspended state applies only until the first reconciliation exists; after
                // that the computed state is used.
                if (_sospendiRiconciliazione && Riconciliazioni.Count == 0)
                {
                    return StatoRiconciliazioneEsteso.Sospesa;
                }

                return StatoRiconciliazioneUtils.GetStatoEsteso(StatoRiconciliazione);
            }
        }

        public StatoRiconciliazione StatoRiconciliazione
        {
            get
            {
                // A zero amount with no reconciliations skips this branch and, with a sum of 0,
                // ends up Ok.
                if (Importo != 0 && Riconciliazioni.Count == 0)
                {
                    return StatoRiconciliazione.Nessuno;
                }

                var ricon = Riconciliazioni.Sum(x => x.Importo);

                if (Importo == ricon)
                {
                    return StatoRiconciliazione.Ok;
                }

                // Partial reconciliation in the same direction as the amount is a warning,
                // overshoot is an error: Importo 100 with 60 reconciled gives Warning and with 120
                // gives Errore; Importo -100 with -60 gives Warning and with -120 gives Errore.
                if (Importo < 0 && Importo < ricon)
                {
                    return StatoRiconciliazione.Warning;
                }

                if (Importo >= 0 && Importo > ricon)
                {
                    return StatoRiconciliazione.Warning;
                }

                return StatoRiconciliazione.Errore;
            }
        }
        

        public static bool IsRiconciliato(string tipo)
        {
            // Opens its own UnitOfWork, takes the first payment condition whose description
            // contains tipo and returns its MantieniInElencoScadenzeSeNonRiconciliata flag; no
            // match gives false.
            if (new UnitOfWork().Query<CondizionePagamento>().Where(pagamento => pagamento.Descrizione.Contains(tipo)).FirstOrDefault()?.MantieniInElencoScadenzeSeNonRiconciliata == true)
            {
                return true;
            }

            return false;
        }
    }
}
