/*
 * Defines a persistent XPO entity keyed by a Guid that belongs to one Condominio and covers a
 * period from Inizio to Fine, with a type, an open or closed status and many aggregated child
 * collections: accounts, millesimal tables, preventivi, consuntivi, installment groups, readings
 * and balances. Computed members read those collections to derive an extended status, the current
 * preventivo and consuntivo, display strings and balance totals, so their values change as the
 * children change. Lifecycle hooks set defaults on new objects, number each new Gestione with a
 * sequential IntId when it is saved, and refuse deletion while tax-deduction files are linked.
 * Every member works through the object's own Session, except DifferenzaSaldi, which opens its own
 * UnitOfWork on the same data layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.CertificazioniBeniImmobili;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Gestioni.CriteriRiparto;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Model.Gestioni.PianoDeiConti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Subentri;
using TormeRa.Model.Spese;
using TormeRa.Model.Spese.AutomatismiSuddivisione;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using TormeRa.Common.Enums;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Common;

namespace TormeRa.Model.Gestioni
{
    /// <summary>
    /// Validation rules are supplied by GestioneValidator through the FluentValidation attribute.
    /// The base type and the two interfaces make the entity usable in lookups, through
    /// DescrizioneLookup, and linkable by ExternalId.
    /// </summary>
    [Validator(typeof(GestioneValidator))]
    public class Gestione : ConvertedEntity<Guid>, ILookupItem, IExternalReference
    {
        /// <summary>
        /// Backing fields for the persistent properties below. Each is written only through
        /// SetPropertyValue, so XPO tracks the change and raises notification.
        /// </summary>
        private Condominio _condominio;
        private string _descrizione;
        private DateTime _fine;
        private DateTime _inizio;
        private StatoGestione _stato;
        private TipoGestione _tipo;
        private string _descrizioneBreve;
        /// <summary>
        /// Visibility on the web portal is stored as a nullable flag plus an optional expiry date.
        /// A null flag counts as visible in VisibileWebCalc and VisibileWebCheckEdit.
        /// </summary>
        private DateTime? _visibileWebFinoAl;
        private bool? _visibileWeb;
        private bool _iniziale;
        private bool _registroAnagrafe;
        private Guid _externalId;
        private ContoCorrenteCondominio _contoCorrenteAssociato;
        private LivelloPriorita _prioritaElaborazione;
        private DateTime? _dataInserimento;
        private StatoImportazione _statoImportazione;
        private bool _millesimiCorrettiInviati;
        private string _operatoreImportazione;
        private bool _verbalePresente;
        private DateTime? _dataRichiestaPreventivo;
        private DateTime? _scadenzaPrimaRata;
        private DateTime? _dataBozzaPreventivo;
        private DateTime? _dataConfermaPreventivo;
        private string _ultimoOperatorePreventivo;
        private DateTime? _dataBozzaConsuntivo;
        private DateTime? _dataConfermaConsuntivo;
        private string _ultimoOperatoreConsuntivo;


        /// <summary>
        /// The check on DetrazioniFiscali runs first, so a Gestione with linked deduction files
        /// throws ModelException before any relation is touched. Otherwise each listed relation
        /// goes through RimuoviRelazione before the base deletion proceeds.
        /// </summary>
        protected override void OnDeleting()
        {
            if (DetrazioniFiscali.Count > 0)
                throw new ModelException(this, "Gestione con pratiche detrazioni fiscali collegate");
            RimuoviRelazione(SaldiIntestatari);
            RimuoviRelazione(SaldiPreventivo);
            RimuoviRelazione(SaldiConsuntiviAccorpati);
            RimuoviRelazione(Assemblee);
            RimuoviRelazione(Periodi);
            RimuoviRelazione(GruppiRate);
            RimuoviRelazione(Letture);
            RimuoviRelazione(CertificazioniBeniImmobili);
            base.OnDeleting();
        }

        /// <summary>
        /// Maps a Gestione type to the matching balance type. GetTipoGestione is the inverse
        /// mapping, and both fall back to the ordinary value for any enum value not listed.
        /// </summary>
        public static TormeRa.Model.Gestioni.Intestatari.TipoSaldo GetTipoSaldo(TipoGestione tipo)
        {
            switch (tipo)
            {
                case TipoGestione.Ordinaria:
                    return TormeRa.Model.Gestioni.Intestatari.TipoSaldo.Ordinario;
                case TipoGestione.Straordinaria:
                    return TormeRa.Model.Gestioni.Intestatari.TipoSaldo.Straordinario;
                case TipoGestione.Riscaldamento:
                    return TormeRa.Model.Gestioni.Intestatari.TipoSaldo.Riscaldamento;
                default:
                    return TormeRa.Model.Gestioni.Intestatari.TipoSaldo.Ordinario;
            }
        }

        /// <summary>
        /// True for both approval states returned by GetStato, whether the Gestione itself is open
        /// or closed.
        /// </summary>
        public bool IsInApprovazione()
        {
            var stato = GetStato();
            return (stato == StatoGestioneEstesa.InAttesaDiApprovazioneAperta ||
                    stato == StatoGestioneEstesa.InAttesaDiApprovazioneChiusa);
        }

        /// <summary>
        /// Recomputed from Consuntivi on every read; the value is not stored.
        /// </summary>
        public StatoGestioneEstesa StatoEsteso => GetStato();

        /// <summary>
        /// Takes the consuntivo whose Stato sorts highest by the enum's underlying value, or null
        /// when there are none. Only InAttesaApprovazione changes the outcome, which then splits on
        /// this Gestione's own Stato. Aperto and Confermato fall through to plain Aperta or Chiusa,
        /// exactly as an empty Consuntivi collection does.
        /// </summary>
        public StatoGestioneEstesa GetStato()
        {
            var consuntivo = Consuntivi.OrderByDescending(x => x.Stato).FirstOrDefault()?.Stato;
            if (consuntivo.HasValue)
            {
                switch (consuntivo.Value)
                {
                    case TormeRa.Common.Enums.StatoConsuntivo.Aperto: break;
                    case TormeRa.Common.Enums.StatoConsuntivo.Confermato:break;
                    case TormeRa.Common.Enums.StatoConsuntivo.InAttesaApprovazione:
                        if(this.Stato==StatoGestione.Aperta)
                            return StatoGestioneEstesa.InAttesaDiApprovazioneAperta;
                        return StatoGestioneEstesa.InAttesaDiApprovazioneChiusa;
                }
            }
            if (this.Stato == StatoGestione.Aperta)
                return StatoGestioneEstesa.Aperta;
            return StatoGestioneEstesa.Chiusa;
        }

        /// <summary>
        /// Inverse of GetTipoSaldo. An unlisted TipoSaldo yields Ordinaria.
        /// </summary>
        public static TipoGestione GetTipoGestione(TormeRa.Model.Gestioni.Intestatari.TipoSaldo tipo)
        {
            switch (tipo)
            {
                case TormeRa.Model.Gestioni.Intestatari.TipoSaldo.Ordinario:
                    return TipoGestione.Ordinaria;
                case TormeRa.Model.Gestioni.Intestatari.TipoSaldo.Straordinario:
                    return TipoGestione.Straordinaria;
                case TormeRa.Model.Gestioni.Intestatari.TipoSaldo.Riscaldamento:
                    return TipoGestione.Riscaldamento;
                default:
                    return TipoGestione.Ordinaria;
            }
        }

        /// <summary>
        /// Replaces this Gestione's automations with copies of those on origine. Accounts are
        /// matched by code, so this Gestione's Mastri and Conti must already exist before the call.
        /// Otherwise the copied ripartizioni end up with a null Conto.
        /// </summary>
        public void CopiaAutomatismiGestione(Gestione origine)
        {
            // Removes from index 0 until the collection is empty, because every Remove shrinks it.
            // With [DeleteOnRemove] on the collection, XPO also deletes each removed item.
            while (AutomatismiSuddivisioneSpese.Count > 0)
            {
                AutomatismiSuddivisioneSpese.Remove(AutomatismiSuddivisioneSpese[0]);
            }

            // Flattens every Conto of every Mastro of this Gestione once, so the lookups in the
            // loop below search an in-memory list.
            var conti = Mastri.SelectMany(x => x.Conti).ToList();
            foreach (var aut in origine.AutomatismiSuddivisioneSpese)
            {
                // The copy is created in this object's Session. The supplier is re-fetched through
                // GetForUnitOfWork, which casts Session to UnitOfWork, so when a supplier is set
                // this method needs a UnitOfWork session.
                var automatismo = new AutomatismoSuddivisioneSpesa(Session)
                {
                    Descrizione = aut.Descrizione,
                    Codice = aut.Codice,
                    Gestione = this,
                    TipoAutomatismo = aut.TipoAutomatismo,
                    DescrizioneSpesaPredefinita = aut.DescrizioneSpesaPredefinita,
                    Tipologia = aut.Tipologia,
                    FornitoreAutomatismo = aut.FornitoreAutomatismo?.GetForUnitOfWork((UnitOfWork)Session),
                    TipoCondizione = aut.TipoCondizione
                };
                // Source ripartizioni with no Conto are skipped entirely rather than copied with
                // an empty account.
                foreach (var srcRip in aut.Ripartizioni.Where(x => x.Conto != null))
                {
                    var ripartizione = new RipartizioneAutomatismo(Session)
                    {
                        Automatismo = automatismo,
                        Sottocodice = srcRip.Sottocodice,
                        Percentuale = srcRip.Percentuale,
                        DescrizioneSpesaPredefinita = srcRip.DescrizioneSpesaPredefinita
                    };
                    // A Conto is matched on both its own Codice and its Mastro's Codice. If the
                    // source account is 10 in Mastro 2, only account 10 under Mastro 2 here
                    // qualifies. With no match, FirstOrDefault leaves Conto null.
                    if (srcRip.Conto != null)
                        ripartizione.Conto = conti.Where(c =>
                                c.Codice == srcRip.Conto.Codice &&
                                c.Mastro.Codice == srcRip.Conto.Mastro.Codice)
                            .FirstOrDefault();
                    automatismo.Ripartizioni.Add(ripartizione);
                }

                // Code filters and description-extraction settings are copied field by field and
                // attached to the new automation. Nothing is shared with origine.
                foreach (var srcCod in aut.CodiciAutomatismo)
                {
                    var cod = new AutomatismoSuddivisioneSpesaCodici(Session)
                    {
                        AutomatismoSuddivisioneSpesa = automatismo,
                        Descrizione = srcCod.Descrizione,
                        Escluso = srcCod.Escluso
                    };
                    automatismo.CodiciAutomatismo.Add(cod);
                }

                foreach (var srcCnf in aut.ConfigurazioniDescrizione)
                {
                    var cnf = new AutomatismoSuddivisioneSpesaConfigDescrizione(Session)
                    {
                        AutomatismoSuddivisioneSpesa = automatismo,
                        Abilitato = srcCnf.Abilitato,
                        LunghezzaEstrapolazione = srcCnf.LunghezzaEstrapolazione,
                        TermineDiRicerca = srcCnf.TermineDiRicerca,
                        TipoEstrapolazione = srcCnf.TipoEstrapolazione,
                        IncludiTermineDiRicercaFinale = srcCnf.IncludiTermineDiRicercaFinale,
                        TermineDiRicercaFinale = srcCnf.TermineDiRicercaFinale
                    };
                    automatismo.ConfigurazioniDescrizione.Add(cnf);
                }


                // The automation is added to the collection only after all its children are built.
                AutomatismiSuddivisioneSpese.Add(automatismo);
            }
        }

        /// <summary>
        /// Lookup text: the stored short description when it is non-empty, otherwise the generated
        /// default. GetDescrizioneBreve applies the same rule.
        /// </summary>
        public string DescrizioneLookup
        {
            get
            {
                if (string.IsNullOrEmpty(DescrizioneBreve))
                    return GetDescrizioneBrevePredefinita();
                else
                    return DescrizioneBreve;
            }
        }

        public string GetDescrizioneBreve()
        {
            if (string.IsNullOrEmpty(DescrizioneBreve))
                return GetDescrizioneBrevePredefinita();
            else
                return DescrizioneBreve;
        }
        /// <summary>
        /// Builds the type text in upper case, then the short description with every whole-word
        /// occurrence of that type text removed, case-insensitively. When DescrizioneBreve is
        /// blank, the years are used instead. Example: a type text of ORDINARIA and a
        /// DescrizioneBreve of "Ordinaria 2023" give "ORDINARIA" plus a space plus " 2023". For a
        /// Gestione from 2022 to 2023 with no DescrizioneBreve, the tail is "2022/2023".
        /// </summary>
        public string GetDescrizionePura()
        {
            // A single year when Inizio and Fine fall in the same calendar year, otherwise
            // "start/end", e.g. 2022/2023.
            var anni = $"{Inizio.Year}" + (Inizio.Year != Fine.Year ? $"/{Fine.Year}" : string.Empty);
            var tipo = Tipo.GetDescrizione().ToUpper();
            var descrBreve = string.IsNullOrWhiteSpace(DescrizioneBreve) ? anni : DescrizioneBreve;
            var patternTipo = "\\b(" + tipo + "\\b)";
            var options = RegexOptions.IgnoreCase;
            descrBreve = Regex.Replace(descrBreve, patternTipo, string.Empty, options);
            // For an initial Gestione the marker goes after the type and before the description.
            tipo += Iniziale ? " INIZIALE " : string.Empty;
            return tipo + " " + descrBreve;
        }

        /// <summary>
        /// Appends status markers to the pure description. The open-Gestione marker is added only
        /// when this Gestione is open and is not gestioneAttuale, compared by Id. gestioneAttuale
        /// must not be null.
        /// </summary>
        public string GetDescrizioneOrdinamento(Gestione gestioneAttuale)
        {
            var statoConsuntivo = StatoConsuntivo;
            var stringaIndicatore = string.Empty;
            var descrizionePura = GetDescrizionePura();
            if (Stato == StatoGestione.Aperta && (gestioneAttuale.Id != Id))
                stringaIndicatore = " - (Gestione Aperta) ";

            // StatoConsuntivo returns an empty string when there is no consuntivo and "APERTO" for
            // an open one. Neither adds a marker; the other states are appended capitalised.
            if (statoConsuntivo != "APERTO" && statoConsuntivo != string.Empty)
                stringaIndicatore += $" - ({statoConsuntivo.Capitalize()}) ";

            return descrizionePura + stringaIndicatore;
        }

        /// <summary>
        /// Default short description: the type text in upper case followed by the year, or by both
        /// years when the period spans two calendar years. The 0000 format pads the year to four
        /// digits, e.g. "TYPE 2022/2023".
        /// </summary>
        public string GetDescrizioneBrevePredefinita()
        {
            if (Inizio.Year == Fine.Year)
                return string.Format("{0} {1:0000}", Tipo.GetDescrizione().ToUpper(), Inizio.Year);
            else
                return string.Format("{0} {1:0000}/{2:0000}", Tipo.GetDescrizione().ToUpper(), Inizio.Year, Fine.Year);
        }

        /// <summary>
        /// Prefers the account linked to this Gestione and otherwise falls back to the condominio's
        /// default. Any exception raised while resolving it, such as a null Condominio when no
        /// account is linked, yields null.
        /// </summary>
        public ContoCorrenteCondominio ContoCorrentePredefinito
        {
            get
            {
                try
                {
                    return ContoCorrenteAssociato ?? Condominio.ContoCorrentePredefinito;
                }
                catch
                {
                    return null;
                }
            }
        }

        public bool HasContoCorrentePersonalizzato => ContoCorrenteAssociato != null;

        /// <summary>
        /// Picks confirmed consuntivi first, then those waiting for approval, then the rest. Ties
        /// keep collection order, and the result is null when the collection is empty.
        /// </summary>
        public Consuntivo CurrentConsuntivo => this.Consuntivi?
            .OrderByDescending(x => x.IsConfirmed)
            .ThenByDescending(x => x.IsWaitingForApproval)
            .FirstOrDefault();

        /// <summary>
        /// A confirmed preventivo wins; otherwise the first one in collection order, or null when
        /// there are none.
        /// </summary>
        public Preventivo CurrentPreventivo => Preventivi?.OrderByDescending(x => x.Confermato).FirstOrDefault();
        /// <summary>
        /// Returns one of four upper-case labels, or an empty string when there is no consuntivo.
        /// APPROVATO is checked before the waiting state and only when the studio requires
        /// confirmation with approval and the consuntivo is approved. Display code compares these
        /// exact strings.
        /// </summary>
        public string StatoConsuntivo
        {
            get
            {
                string stato = ""; 
                var consuntivo = CurrentConsuntivo;
                if (consuntivo != null)
                {
                    if (consuntivo.IsConfirmed)
                        stato = "CONFERMATO";
                    else
                    {
                        if (consuntivo.Gestione?.Condominio?.Studio?.ConfermaConsuntivoConApprovazione == true &&
                            consuntivo.Approvato)
                            stato = "APPROVATO";
                        else if (consuntivo.IsWaitingForApproval)
                            stato = "IN ATTESA DI APPROVAZIONE";
                        else
                            stato = "APERTO";
                    }
                }
                return stato;
            }
        }
        /// <summary>
        /// Only a closed Gestione whose current consuntivo is confirmed or waiting for approval has
        /// a final balance. The result is the sum of SaldoFinaleConsuntivo over that consuntivo's
        /// prospetti intestatari. Every other case returns null.
        /// </summary>
        public decimal? SaldoFinaleGestione
        {
            get
            {
                decimal? saldo = null;
                var consuntivo = CurrentConsuntivo;
                if (this.Stato == StatoGestione.Chiusa && consuntivo != null &&
                    (consuntivo.Stato == TormeRa.Common.Enums.StatoConsuntivo.Confermato ||
                     consuntivo.IsWaitingForApproval))
                {
                    saldo = consuntivo
                        ?.ProspettiIntestatari
                        ?.Sum(x => x.SaldoFinaleConsuntivo);
                }

                return saldo;
            }
        }

        /// <summary>
        /// The Gestione into which the current consuntivo merges its balance, or null when there is
        /// no consuntivo or no merge target.
        /// </summary>
        public Gestione GestioneTrasferimentoSaldoGestione => CurrentConsuntivo?.GestioneAccorpamentoSaldo;

        /// <summary>
        /// Shows the target's DescrizioneBreve, or a fixed placeholder text when no target is set.
        /// </summary>
        public string GestioneTrasferimentoSaldo => GestioneTrasferimentoSaldoGestione != null ? GestioneTrasferimentoSaldoGestione.DescrizioneBreve : "<saldo non accorpato>";

        /// <summary>
        /// Sums GetSaldoIntestatario over the intestatari of the Gestione owning the current
        /// preventivo. Null when there is no preventivo.
        /// </summary>
        public decimal? TotaleSaldoTrasferito
        {
            get
            {
                return CurrentPreventivo?.Gestione?.Intestatari?.Sum(x => x.GetSaldoIntestatario());
            }
        }

        /// <summary>
        /// Opens a separate UnitOfWork on the same data layer and loads the other Gestioni of the
        /// same condominio. It then keeps those whose current consuntivo merges its balance into
        /// this one and subtracts their final balances from TotaleSaldoTrasferito, with nulls
        /// counted as 0. Example: 1500 transferred minus source balances of 1000 and 400 gives 100.
        /// Each read runs a database query.
        /// </summary>
        public decimal? DifferenzaSaldi
        {
            get
            {
                IEnumerable<Gestione> gestioni;
                using (var uow = new UnitOfWork(Session.DataLayer))
                {
                    gestioni = uow.Query<Gestione>()
                        .Where(g => g.Id != Id && g.Condominio.Id==this.Condominio.Id)
                        .ToList()//qui si deve fare il materialize della query cosi da poi aggiungere il filtro
                        .Where(g => g.GestioneTrasferimentoSaldoGestione != null && g.GestioneTrasferimentoSaldoGestione.Id == Id);
                    // The return sits inside the using block, so the sum is computed before the
                    // UnitOfWork is disposed.
                    return TotaleSaldoTrasferito.GetValueOrDefault() - (gestioni?.Sum(x => x.SaldoFinaleGestione.GetValueOrDefault()) ?? 0);
                }
            }
        }

        /// <summary>
        /// True only for an ordinary Gestione that is still open.
        /// </summary>
        public bool IsOrdinariaAttiva => Tipo == TipoGestione.Ordinaria && Stato == StatoGestione.Aperta;

        /// <summary>
        /// Returns a new list of the automations whose Tipologia is automatic registration.
        /// Changing that list does not change the collection.
        /// </summary>
        public List<AutomatismoSuddivisioneSpesa> GetAutomatismiSuddivisioneSpeseRegistrazioneAutomatica()
        {
            return AutomatismiSuddivisioneSpese.Where(x => x.Tipologia == TipoAutomatismo.REGISTRAZIONE_AUTOMATICA).ToList();
        }

        /// <summary>
        /// Visible only when the Gestione is not initial, the flag is true or null, and either no
        /// expiry is set or the expiry is strictly later than the current local time.
        /// </summary>
        public bool VisibileWebCalc => !Iniziale && (VisibileWeb ?? true) && (VisibileWebFinoAl == null || VisibileWebFinoAl > DateTime.Now);

        /// <summary>
        /// Not stored; the getter reads a null flag as checked, matching VisibileWebCalc.
        /// </summary>
        [NonPersistent]
        public bool VisibileWebCheckEdit
        {
            get { return VisibileWeb != null ? VisibileWeb == true : true; }
            set
            {
            }
        }

        /// <summary>
        /// Parameterless constructor alongside the session constructor that XPO uses to create and
        /// load instances.
        /// </summary>
        public Gestione()
        {
        }

        public Gestione(Session session) : base(session)
        {

        }
        /// <summary>
        /// Owning condominio; the XPO association pairs this reference with the condominio's
        /// collection of Gestioni.
        /// </summary>
        [Association("Condominio-Gestione"), DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        [DisplayName("Tipo")]
        public TipoGestione Tipo
        {
            get { return _tipo; }
            set { SetPropertyValue("Tipo", ref _tipo, value); }
        }

        [DisplayName("Stato")]
        public StatoGestione Stato
        {
            get { return _stato; }
            set { SetPropertyValue("Stato", ref _stato, value); }
        }

        /// <summary>
        /// Start and end of the period. GetDescrizionePura and GetDescrizioneBrevePredefinita read
        /// only their Year parts.
        /// </summary>
        [DisplayName("Inizio")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Inizio
        {
            get { return _inizio; }
            set { SetPropertyValue("Inizio", ref _inizio, value); }
        }

        [DisplayName("Fine")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Fine
        {
            get { return _fine; }
            set { SetPropertyValue("Fine", ref _fine, value); }
        }

        [Size(300), DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        /// <summary>
        /// Up to 50 characters. When empty, DescrizioneLookup and GetDescrizioneBreve fall back to
        /// GetDescrizioneBrevePredefinita.
        /// </summary>
        [Size(50), DisplayName("DescrizioneBreve")]
        public string DescrizioneBreve
        {
            get { return _descrizioneBreve; }
            set { SetPropertyValue("DescrizioneBreve", ref _descrizioneBreve, value); }
        }

        [DisplayName("VisibileWebFinoAl")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime? VisibileWebFinoAl
        {
            get { return _visibileWebFinoAl; }
            set { SetPropertyValue("VisibileWebFinoAl", ref _visibileWebFinoAl, value); }
        }

        [DisplayName("VisibileWeb")]
        public bool? VisibileWeb
        {
            get { return _visibileWeb; }
            set { SetPropertyValue("VisibileWeb", ref _visibileWeb, value); }
        }

        [DisplayName("Iniziale")]
        public bool Iniziale
        {
            get { return _iniziale; }
            set { SetPropertyValue("Iniziale", ref _iniziale, value); }
        }
        [System.ComponentModel.DisplayName("RegistroAnagrafe")]
        public bool RegistroAnagrafe
        {
            get { return _registroAnagrafe; }
            set { SetPropertyValue("RegistroAnagrafe", ref _registroAnagrafe, value); }
        }

        [DisplayName("ExternalId")]
        public Guid ExternalId
        {
            get { return _externalId; }
            set { SetPropertyValue("ExternalId", ref _externalId, value); }
        }

        /// <summary>
        /// Optional account specific to this Gestione. When null, ContoCorrentePredefinito falls
        /// back to the condominio's default.
        /// </summary>
        [Association("ContoCorrenteCondominio-Gestione"),DisplayName("ContoCorrenteAssociato")]
        public ContoCorrenteCondominio ContoCorrenteAssociato
        {
            get { return _contoCorrenteAssociato; }
            set { SetPropertyValue("ContoCorrenteAssociato", ref _contoCorrenteAssociato, value); }
        }

        [DisplayName("PrioritaElaborazione")]
        public LivelloPriorita PrioritaElaborazione
        {
            get { return _prioritaElaborazione; }
            set { SetPropertyValue("PrioritaElaborazione", ref _prioritaElaborazione, value); }
        }

        [DisplayName("DataInserimento")]
        public DateTime? DataInserimento
        {
            get { return _dataInserimento; }
            set { SetPropertyValue("DataInserimento", ref _dataInserimento, value); }
        }

        [DisplayName("StatoImportazione")]
        public StatoImportazione StatoImportazione
        {
            get { return _statoImportazione; }
            set { SetPropertyValue("StatoImportazione", ref _statoImportazione, value); }
        }

        [DisplayName("MillesimiCorrettiInviati")]
        public bool MillesimiCorrettiInviati
        {
            get { return _millesimiCorrettiInviati; }
            set { SetPropertyValue("MillesimiCorrettiInviati", ref _millesimiCorrettiInviati, value); }
        }

        [Size(50), DisplayName("OperatoreImportazione")]
        public string OperatoreImportazione
        {
            get { return _operatoreImportazione; }
            set { SetPropertyValue("OperatoreImportazione", ref _operatoreImportazione, value); }
        }

        [DisplayName("VerbalePresente")]
        public bool VerbalePresente
        {
            get { return _verbalePresente; }
            set { SetPropertyValue("VerbalePresente", ref _verbalePresente, value); }
        }

        [DisplayName("DataRichiestaPreventivo")]
        public DateTime? DataRichiestaPreventivo
        {
            get { return _dataRichiestaPreventivo; }
            set { SetPropertyValue("DataRichiestaPreventivo", ref _dataRichiestaPreventivo, value); }
        }

        [DisplayName("ScadenzaPrimaRata")]
        public DateTime? ScadenzaPrimaRata
        {
            get { return _scadenzaPrimaRata; }
            set { SetPropertyValue("ScadenzaPrimaRata", ref _scadenzaPrimaRata, value); }
        }

        [DisplayName("DataBozzaPreventivo")]
        public DateTime? DataBozzaPreventivo
        {
            get { return _dataBozzaPreventivo; }
            set { SetPropertyValue("DataBozzaPreventivo", ref _dataBozzaPreventivo, value); }
        }

        [DisplayName("DataConfermaPreventivo")]
        public DateTime? DataConfermaPreventivo
        {
            get { return _dataConfermaPreventivo; }
            set { SetPropertyValue("DataConfermaPreventivo", ref _dataConfermaPreventivo, value); }
        }
        
        [Size(50), DisplayName("UltimoOperatorePreventivo")]
        public string UltimoOperatorePreventivo
        {
            get { return _ultimoOperatorePreventivo; }
            set { SetPropertyValue("UltimoOperatorePreventivo", ref _ultimoOperatorePreventivo, value); }
        }

        [DisplayName("DataBozzaConsuntivo")]
        public DateTime? DataBozzaConsuntivo
        {
            get { return _dataBozzaConsuntivo; }
            set { SetPropertyValue("DataBozzaConsuntivo", ref _dataBozzaConsuntivo, value); }
        }

        [DisplayName("DataConfermaConsuntivo")]
        public DateTime? DataConfermaConsuntivo
        {
            get { return _dataConfermaConsuntivo; }
            set { SetPropertyValue("DataConfermaConsuntivo", ref _dataConfermaConsuntivo, value); }
        }

        [Size(50), DisplayName("UltimoOperatoreConsuntivo")]
        public string UltimoOperatoreConsuntivo
        {
            get { return _ultimoOperatoreConsuntivo; }
            set { SetPropertyValue("UltimoOperatoreConsuntivo", ref _ultimoOperatoreConsuntivo, value); }
        }


        /// <summary>
        /// Aggregated child collections are owned by this Gestione. Those marked DeleteOnRemove
        /// have their items deleted by XPO when removed, and SortCollection fixes the order in
        /// which items are read.
        /// </summary>
        [Aggregated]
        [Association("Gestione-IntestatarioUnitaImmobiliare")]
        [DeleteOnRemove]
        [SortCollection("Codice")]
        public XPCollection<IntestatarioUnitaImmobiliare> Intestatari
        {
            get { return GetCollection<IntestatarioUnitaImmobiliare>("Intestatari"); }
        }

        [Aggregated]
        [Association("Gestione-CategoriaRaggruppamento")]
        [DeleteOnRemove]
        [SortCollection("Descrizione")]
        public XPCollection<CategoriaRaggruppamento> CategorieRaggruppamenti
        {
            get { return GetCollection<CategoriaRaggruppamento>("CategorieRaggruppamenti"); }
        }

        [Aggregated]
        [Association("Gestione-PeriodoGestione")]
        [DeleteOnRemove]
        [SortCollection("Descrizione")]
        public XPCollection<PeriodoGestione> Periodi
        {
            get { return GetCollection<PeriodoGestione>("Periodi"); }
        }

        /// <summary>
        /// Mastri also carry ForceClone. CopiaAutomatismiGestione resolves copied accounts through
        /// these Mastri and their Conti.
        /// </summary>
        [Aggregated]
        [Association("Gestione-Mastro")]
        [DeleteOnRemove, ForceClone]
        [SortCollection("Codice")]
        public XPCollection<Mastro> Mastri
        {
            get { return GetCollection<Mastro>("Mastri"); }
        }

        [Aggregated]
        [Association("Gestione-TabellaMillesimale")]
        [DeleteOnRemove]
        [SortCollection("Descrizione")]
        public XPCollection<TabellaMillesimale> TabelleMillesimali
        {
            get { return GetCollection<TabellaMillesimale>("TabelleMillesimali"); }
        }

        [Aggregated]
        [Association("Gestione-Preventivo")]
        public XPCollection<Preventivo> Preventivi
        {
            get { return GetCollection<Preventivo>("Preventivi"); }
        }

        /// <summary>
        /// Read by GetStato, CurrentConsuntivo and everything derived from them. Unlike several
        /// other collections, it has no DeleteOnRemove.
        /// </summary>
        [Aggregated]
        [Association("Gestione-Consuntivo")]
        public XPCollection<Consuntivo> Consuntivi
        {
            get { return GetCollection<Consuntivo>("Consuntivi"); }
        }

        [Aggregated]
        [Association("Gestione-Subentro")]
        public XPCollection<Subentro> Subentri
        {
            get { return GetCollection<Subentro>("Subentri"); }
        }

        [Association("Gestione-SpesaGestione")]
        public XPCollection<SpesaGestione> SpeseGestione
        {
            get { return GetCollection<SpesaGestione>("SpeseGestione"); }
        }

        [Aggregated]
        [Association("Gestione-RipartizionePagamentoSpesa")]
        public XPCollection<RipartizionePagamentoSpesa> RipartizioniPagamentoSpesa
        {
            get { return GetCollection<RipartizionePagamentoSpesa>("RipartizioniPagamentoSpesa"); }
        }

        [Aggregated]
        [Association("Gestione-SaldoGestione")]
        public XPCollection<SaldoGestione> SaldiIntestatari
        {
            get { return GetCollection<SaldoGestione>("SaldiIntestatari"); }
        }


        [Aggregated]
        [Association("Gestione-SaldoPreventivo")]
        public XPCollection<SaldoPreventivo> SaldiPreventivo
        {
            get { return GetCollection<SaldoPreventivo>("SaldiPreventivo"); }
        }

        [Aggregated]
        [Association("Gestione-SaldoConsuntivo")]
        public XPCollection<SaldoConsuntivo> SaldiConsuntivo
        {
            get { return GetCollection<SaldoConsuntivo>("SaldiConsuntivo"); }
        }

        [Aggregated]
        [Association("Gestione-AutomatismoSuddivisioneSpesa")]
        [DeleteOnRemove]
        public XPCollection<AutomatismoSuddivisioneSpesa> AutomatismiSuddivisioneSpese
        {
            get { return GetCollection<AutomatismoSuddivisioneSpesa>("AutomatismiSuddivisioneSpese"); }
        }

        [Aggregated]
        [Association("Gestione-DebitoVersoFornitore")]
        public XPCollection<DebitoVersoFornitore> DebitiVersoFornitori
        {
            get { return GetCollection<DebitoVersoFornitore>("DebitiVersoFornitori"); }
        }

        [Aggregated]
        [Association("Gestione-VersamentoOltreGestione")]
        public XPCollection<VersamentoOltreGestione> VersamentiOltreGestione
        {
            get { return GetCollection<VersamentoOltreGestione>("VersamentiOltreGestione"); }
        }

        /// <summary>
        /// Consuntivi of other Gestioni that merge their balance into this one. OnDeleting passes
        /// this collection to RimuoviRelazione.
        /// </summary>
        [Aggregated]
        [Association("Gestione-Consuntivo-AccorpamentoSaldo")]
        public XPCollection<Consuntivo> SaldiConsuntiviAccorpati
        {
            get { return GetCollection<Consuntivo>("SaldiConsuntiviAccorpati"); }
        }

        [Aggregated]
        [Association("Gestione-SaldoSubentro")]
        public XPCollection<SaldoSubentro> SaldiSubentro
        {
            get { return GetCollection<SaldoSubentro>("SaldiSubentro"); }
        }

        [Aggregated]
        [Association("Gestione-Assemblea")]
        [DeleteOnRemove]
        public XPCollection<Assemblee.Assemblea> Assemblee
        {
            get { return GetCollection<Assemblee.Assemblea>("Assemblee"); }
        }

        [Aggregated]
        [Association("Gestione-RegistroNote")]
        [DeleteOnRemove]
        [SortCollection("Data")]
        public XPCollection<RegistroNote> Registro
        {
            get { return GetCollection<RegistroNote>("Registro"); }
        }

        /// <summary>
        /// Non-aggregated link to tax-deduction files; any entry here makes OnDeleting throw.
        /// </summary>
        [Association("Gestione-GestioneDetrazione")]
        public XPCollection<GestioneDetrazione> DetrazioniFiscali => GetCollection<GestioneDetrazione>(nameof(DetrazioniFiscali));


        [Aggregated]
        [Association("Gestione-GruppoRate")]
        [DeleteOnRemove]
        public XPCollection<GruppoRate> GruppiRate
        {
            get { return GetCollection<GruppoRate>("GruppiRate"); }
        }

        [Aggregated]
        [Association("Gestione-Lettura")]
        [DeleteOnRemove]
        public XPCollection<Lettura> Letture
        {
            get { return GetCollection<Lettura>("Letture"); }
        }

        [Aggregated]
        [Association("Gestione-CertificazioneBeniImmobiliGestione")]
        [DeleteOnRemove]
        public XPCollection<CertificazioneBeniImmobiliGestione> CertificazioniBeniImmobili
        {
            get { return GetCollection<CertificazioneBeniImmobiliGestione>("CertificazioniBeniImmobili"); }
        }




        #region Metodi

        /// <summary>
        /// XPO calls this for newly created objects, not for ones loaded from the database, so only
        /// new Gestioni start as ordinary, open and with RegistroAnagrafe on.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Tipo = TipoGestione.Ordinaria;
            Stato = StatoGestione.Aperta;
            RegistroAnagrafe = true;
        }

        #endregion

        #region temp for data migration

        /// <summary>
        /// IntId is assigned in OnSaving; Progressivo and InviaSollecitiAutomatici are plain
        /// persisted values.
        /// </summary>
        private int _intId;
        private int? _progressivo;
        private bool? _inviaSollecitiAutomatici;

        public int IntId
        {
            get { return _intId; }
            set { SetPropertyValue("IntId", ref _intId, value); }
        }

        [Nullable(true), DisplayName("Progressivo")]
        public int? Progressivo
        {
            get { return _progressivo; }
            set { SetPropertyValue("Progressivo", ref _progressivo, value); }
        }

        /// <summary>
        /// A null field reads as true. The getter writes that true straight into the field,
        /// bypassing SetPropertyValue, so no change notification is raised for it.
        /// </summary>
        public bool? InviaSollecitiAutomatici
        {
            get
            {
                if (_inviaSollecitiAutomatici == null)
                    _inviaSollecitiAutomatici = true;
                return _inviaSollecitiAutomatici;
            }
            set { SetPropertyValue("InviaSollecitiAutomatici", ref _inviaSollecitiAutomatici, value); }
        }



        /// <summary>
        /// Numbers only new objects: the highest stored IntId, or 0 when none exists, compared with
        /// the IntIds of other pending Gestioni in the same session, plus one. Example: stored
        /// maximum 41 and another pending Gestione with 42 gives 43. Existing objects keep their
        /// number.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            if (IsNew)
            {
                var maxSalvati = Session.Query<Gestione>().Select(x => (int?)x.IntId).Max() ?? 0;
                var maxInSalvataggio = Session.GetObjectsToSave().OfType<Gestione>()
                    .Where(x => x != this).Select(x => x.IntId).DefaultIfEmpty(0).Max();
                IntId = Math.Max(maxSalvati, maxInSalvataggio) + 1;
            }
        }

        /// <summary>
        /// Renders the condominio through its own ToString, then the description.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1}", Condominio, Descrizione);
        }

        #endregion

    }
}
