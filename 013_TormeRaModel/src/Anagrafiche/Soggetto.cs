/*
 * Models a persisted XPO party record that holds identity and tax data, two owned addresses, web
 * and API access fields, contacts, bank accounts and many associations to condominium records.
 * OnDeleting refuses deletion while blocking links remain. OnSaving rebalances the real-party
 * share rows on each linked intestatario so they stay tied to the current real subjects and absorb
 * the gap to 100. The contact helpers read Contatti through ContattiPerComunicazioni, whose filter
 * depends on the SollecitoAutomatico flag. GetIndirizziEmail(bool) overwrites that flag, so the
 * order of calls changes the results of later calls. The detraction-share lookups walk back
 * through reference years until they find rows.
 */
using DevExpress.Xpo;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Audit;
using TormeRa.Common.Extensions;
using TormeRa.Common.Attributes;
using System;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.CertificazioniBeniImmobili;
using TormeRa.Model.Gestioni.Rate.Dilazione;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Logs;
using TormeRa.Model.Mav;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using TormeRa.Model.Gestioni.Avvisi;
using TormeRa.Common.Utils;
using TormeRa.Model.Web.Abilitazioni;
using TormeRa.Model.TD896;
using TormeRa.Model.Web;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.Documenti;
using TormeRa.Model.Pagamenti.Bonifici;
using FluentValidation.Attributes;
using MoreLinq;
using IndirizzoEmail = TormeRa.Common.Enums.IndirizzoEmail;

#pragma warning disable 1591

namespace TormeRa.Model.Anagrafiche
{
    using Common = TormeRa.Common;
    /// <summary>
    /// Validation rules are attached through the FluentValidation attribute. The interfaces let
    /// address, contact, account, email and lookup code use this entity without knowing its
    /// concrete type.
    /// </summary>
    [Validator(typeof(SoggettoValidator))]
    public class Soggetto : ConvertedAuditedEntity<Guid>, IIndirizzoEtichetta, IDestinatarioComunicazione, IContattiProvider, IContoCorrenteProvider, IContattiComunicazioniProvider, IDestinatarioEmail, ILookupItem
    {
        /// <summary>
        /// Parameterless constructor. The Session-taking constructor further down is the one that
        /// binds the object to a unit of work.
        /// </summary>
        public Soggetto() { }
        /// <summary>
        /// Backing fields for the persisted properties below. Each setter goes through
        /// SetPropertyValue, so XPO records the change and raises the property notification.
        /// </summary>
        private string _webUsername;
        private string _webPassword;
        private string _webPasswordHash;
        private string _webLinkedUsername;
        private bool _webEnabled;
        private string _webEmail;
        private Guid? _webActivationCode;
        private DateTime? _webAccessTime;
        private DateTime? _webLastAccessTime;
        private int _webAccessCount;        
        private Guid _webLastCondominio;
        private string _codiceFiscale;
        private string _denominazione;
        private Indirizzo _indirizzo;
        private Indirizzo _indirizzoCorrispondenza;
        private string _partitaIva;
        private StudioAmministratori _studio;
        private string _titolo;        
        private string _pec;
        private string _presso;
        private bool _contrattoAttivo;
        private bool _usaIndirizzoCorrispondenza;
        private string _cognome;
        private string _nome;
        private Sesso _sesso;
        private bool _esoneroritenuta;
        private string _luogoNascita;
        private string _siglaPorivniciaNascita;
        private DateTime? _dataNascita;
        private string _note;
        private ModalitaComunicazioni _modalitaComunicazioni;
        private TipoSoggetto _tipo;
        private bool _ReminderGroup;
        private string _CodiceDestinatarioSDI;
        private string _Username;
        private DateTime? _lastMyRaldaVikLogin;
        private int _myRaldaVikLoginNumber;
        private bool _myRaldaVikPushEnabled;

        /// <summary>
        /// The checks run in a fixed order and throw at the first non-empty association, so the
        /// message names only the first blocking link. Each Count may load that collection.
        /// Collections marked Aggregated or DeleteOnRemove, such as contacts and accounts, are not
        /// checked here.
        /// </summary>
        protected override void OnDeleting()
        {
            if (Versamenti.Count > 0) throw new ModelException(this, "Soggetto con versamenti collegati");

            if (LogRecord14.Count > 0) throw new ModelException(this, "Soggetto con log collegati ai versamenti");

            if (Intestatari.Count > 0) throw new ModelException(this, "Soggetto con intestatari collegati");

            if (AvvisiPagamento.Count > 0) throw new ModelException(this, "Soggetto con avvisi di pagamento collegati");

            if (Solleciti.Count > 0) throw new ModelException(this, "Soggetto con solleciti collegati");

            if (DisposizioniMav.Count > 0) throw new ModelException(this, "Soggetto con disposizioni mav collegati");

            if (DetrazioniFiscali.Count > 0) throw new ModelException(this, "Soggetto con detrazioni fiscali collegati");

            if (RigheRegistroAnagrafeManuali.Count > 0) throw new ModelException(this, "Soggetto con righe registro anagrafe collegate");

            if (InterventiSegnalanti.Count > 0) throw new ModelException(this, "Soggetto con interventi segnalati");

            if (InterventiReferente.Count > 0) throw new ModelException(this, "Soggetto con interventi referente");

            if (Consiglieri.Count > 0) throw new ModelException(this, "Soggetto consigliere in condomini");

            // This is reached only when none of the checks above threw, and it runs before the
            // base deletion logic.
            this.RimuoviRelazione(DocumentiPersonali);

            base.OnDeleting();
        }

        /// <summary>
        /// The base logic runs first. After that, IgnoreOnSavingChanges lets a caller save without
        /// the share rebalancing below.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            if (IgnoreOnSavingChanges)
                return;

            //controllo e correggo:
            // - dall'intestatario deleziono i soggetti reali che non corrispondono più al soggetto fittizio
            // - dall'intestatario ridistribuisco le quote tra i soggetti
            // A fictitious subject with no links marked SoggettoReale cannot keep any
            // real-subject shares, so every share on each of its intestatari is removed; any
            // other subject has its shares checked and redistributed below.
            if (Tipo == TipoSoggetto.Virtuale && SoggettiCollegati.All(x => !x.SoggettoReale))
            {
                // Each intestatario's share list is emptied by removing element 0 repeatedly
                // rather than with a foreach, so the collection is never modified while it is
                // being enumerated.
                foreach (var intestatario in Intestatari)
                    while (intestatario.QuoteSoggettiReali.Count > 0)
                        intestatario.QuoteSoggettiReali.Remove(intestatario.QuoteSoggettiReali[0]);
            }
            else
            {
                // The result is taken once because SoggettiReali builds a new list on every
                // access.
                var soggettiReali = SoggettiReali;
                foreach (var i in Intestatari)
                {
                    if (i.QuoteSoggettiReali.Any())
                    {
                        // Share rows whose subject is not among the current real subjects are
                        // dropped. The match is by object reference, and ToList takes a copy first
                        // so removal does not disturb the enumeration.
                        foreach (var soggettoReale in i.QuoteSoggettiReali.Where(x => soggettiReali.All(s => s != x.Soggetto)).ToList())
                            i.QuoteSoggettiReali.Remove(soggettoReale);
                    }
                    // The remainder is what is still needed to reach 100. For example, surviving
                    // shares of 50 and 30 give residuo 20. If the shares already sum above 100,
                    // the remainder is negative and is distributed the same way.
                    var residuo = 100m - i.QuoteSoggettiReali.Sum(x => x.Quota);
                    // Real subjects with no share row on this intestatario are matched by Id.
                    // These are the candidates that receive the remainder.
                    var soggettiCollegatiSenzaQuota = soggettiReali.Where(s => i.QuoteSoggettiReali.All(q => q.Soggetto.Id != s.Id)).ToList();
                    // When every real subject already has a row, the remainder is split evenly
                    // across the existing rows. For example, shares of 50 and 30 with residuo 20
                    // become 60 and 40.
                    if (soggettiCollegatiSenzaQuota.Count == 0)
                    {
                        var quote = i.QuoteSoggettiReali.Count;
                        i.QuoteSoggettiReali.ForEach(q => q.Quota += decimal.Divide(residuo, quote));
                    }
                    else
                    {
                        // Otherwise existing rows keep their values and each missing subject gets
                        // an equal part of the remainder. For example, one existing share of 60
                        // and two missing subjects gives 20 each.
                        var quote = soggettiCollegatiSenzaQuota.Count;
                        foreach (var s in soggettiCollegatiSenzaQuota)
                            new SoggettoRealeQuota(Session) { Soggetto = s, Intestatario = i, Quota = decimal.Divide(residuo, quote) };
                    }
                }
            }
        }

        /// <summary>
        /// Older records may have no correspondence address. One is created on load, so callers can
        /// dereference IndirizzoCorrispondenza without a null check. Indirizzo gets no such guard
        /// here.
        /// </summary>
        protected override void OnLoaded()
        {
            base.OnLoaded();


            if (IndirizzoCorrispondenza == null)
                IndirizzoCorrispondenza = new Indirizzo(Session);
        }

        /// <summary>
        /// Returns Denominazione through Descrizione, so the result is null when no name is set.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }

        /// <summary>
        /// Returns this subject's detraction shares for the given year. If there are none, it
        /// recurses to the previous year, so the nearest earlier year with rows wins.
        /// </summary>
        public List<SoggettoIntestatarioQuotaDetrazione> GetQuoteDetrazioneIntestatari(int anno)
        {
            var quoteAnnoRichiesto =
                QuoteDetrazioneIntestatari.Where(x => x.AnnoRiferimento == anno).ToList();
            if (quoteAnnoRichiesto.Any()) return quoteAnnoRichiesto;

            // This stop is checked only after a lookup. Starting from 2020 with no rows anywhere,
            // years 2020 down to 2013 are searched before an empty list comes back. Starting below
            // 2014, only that single year is looked up.
            if (anno < 2014) return new List<SoggettoIntestatarioQuotaDetrazione>();
            return GetQuoteDetrazioneIntestatari(--anno);
        }

        /// <summary>
        /// stesso metodo del soggetto ma per più quote di detrazione
        /// </summary>
        public List<SoggettoIntestatarioQuotaDetrazione> GetQuoteDetrazioneIntestatari(int annoMassimo, Gestioni.Gestione gestione, Guid idUnita, List<Guid> soggettiCoinvolti)
        {
            var quoteParteRiferimento = this.QuoteDetrazioneIntestatari
                .Where(x => x.Intestatario.UnitaImmobiliare.Id == idUnita && gestione.Id == x.Intestatario.Gestione.Id && x.AnnoRiferimento <= annoMassimo);

            var quoteParteRiferimentoFinali = new List<SoggettoIntestatarioQuotaDetrazione>();
            // Works one intestatario at a time, so each can settle on a different reference year.
            foreach (var quoteIntestatario in quoteParteRiferimento.GroupBy(d => d.Intestatario))
            {
                // The latest year is taken from the intestatario's shares for all involved
                // subjects, not only this one. The SelectMany repeats the same list once per
                // grouped row, which does not change the maximum.
                var quoteAltrePerAnnoRiferiemento = quoteIntestatario.SelectMany(x => x.Intestatario.QuoteDetrazioneSoggetti.Where(xQuota =>
                        soggettiCoinvolti.Contains(xQuota.Soggetto.Id) && xQuota.AnnoRiferimento <= annoMassimo))
                    .ToList();

                if (!quoteAltrePerAnnoRiferiemento.Any())
                    continue;
                // For example, with annoMassimo 2022 and involved-subject rows in 2019 and 2021,
                // the final year is 2021. If this subject has no 2021 row for that intestatario,
                // nothing is added for it, even though it has a 2019 row.
                var annoRiferimentoFinale = quoteAltrePerAnnoRiferiemento.Max(x => x.AnnoRiferimento);

                var quoteIntestatarioRiferimento = QuoteDetrazioneIntestatari
                    .Where(x => x.Intestatario.UnitaImmobiliare.Id == idUnita && gestione.Id == x.Intestatario.Gestione.Id && x.AnnoRiferimento == annoRiferimentoFinale && x.Intestatario.Id == quoteIntestatario.Key.Id).ToList();

                quoteParteRiferimentoFinali.AddRange(quoteIntestatarioRiferimento);
            }

            return quoteParteRiferimentoFinali;
        }

        /// <summary>
        /// Gathers condominiums from three sources: direct intestatari, manual registry rows, and
        /// the intestatari of subjects that link to this one as their real subject.
        /// </summary>
        public List<Condominio> GetCondominiAssociati()
        {
            var l = new List<Condominio>();

            l.AddRange(this.Intestatari.Select(i => i.Gestione.Condominio));
            l.AddRange(this.RigheRegistroAnagrafeManuali.Select(i => i.UnitaImmobiliare.Condominio));
            l.AddRange(this.SoggettiOrigine.Where(x => x.SoggettoReale)
                .SelectMany(s => s.Origine.Intestatari.Select(i => i.Gestione.Condominio)));

            // MoreLinq DistinctBy keeps the first occurrence per Id, so a condominium reached
            // through several paths is listed once, at its first position.
            return l.DistinctBy(x => x.Id).ToList();
        }

        /// <summary>
        /// Copies the condominium address into the existing Indirizzo object instead of replacing
        /// it, so Indirizzo must already exist, as AfterConstruction ensures. Nothing is copied
        /// when the condominium or its address is null.
        /// </summary>
        public void CompilaIndirizzoDaCondominio(Condominio condominio)
        {
            if (condominio == null || condominio.Indirizzo == null)
                return;

            //copia indirizzo condominio su soggetto
            this.Indirizzo.Via = condominio.Indirizzo.Via;
            // These fields are copied even when they are null on the condominium, so they
            // overwrite this subject's values.
            this.Indirizzo.Civico = condominio.Indirizzo.Civico;
            this.Indirizzo.Interno = condominio.Indirizzo.Interno;
            this.Indirizzo.Localita = condominio.Indirizzo.Localita;
            this.Indirizzo.Cap = condominio.Indirizzo.Cap;
            this.Indirizzo.SiglaProvincia = condominio.Indirizzo.SiglaProvincia;

            // Comune is the only field that keeps its previous value when the condominium's value
            // is null.
            if (condominio.Indirizzo.Comune != null)
                this.Indirizzo.Comune = condominio.Indirizzo.Comune;
            
        }

        #region properties

        /// <summary>
        /// Falls back to the main address when the flag is off or no correspondence address exists.
        /// </summary>
        public Indirizzo IndirizzoPerCorrispondenza =>
            UsaIndirizzoCorrispondenza && IndirizzoCorrispondenza != null
                ? IndirizzoCorrispondenza
                : Indirizzo;

        /// <summary>
        /// With Denominazione "X" and Presso "Y" the result is "X c/o Y". An empty or null Presso
        /// returns Denominazione unchanged, which may be null.
        /// </summary>
        public string DenominazionePostale => string.IsNullOrEmpty(this.Presso) ? Denominazione : $"{Denominazione} c/o {Presso}";

        /// <summary>
        /// denominazione per bollettino non postale E1
        /// </summary>
        public string DenominazioneBollettinoNonPostale => string.IsNullOrEmpty(this.Presso) ? Denominazione?.Trim() ?? "" : $"{Denominazione?.Trim() ?? ""} c/o {Presso}".Trim() ?? "";

        /// <summary>
        /// presenza si note
        /// </summary>
        public bool NoteCompilate
        {
            // Whitespace-only notes count as empty.
            get { return !string.IsNullOrWhiteSpace(Note); }
        }

        /// <summary>
        /// presenza codice fiscale qualsiasi sia lunghezza
        /// </summary>
        public bool CodiceFiscaleCompilato
        {
            // Unlike NoteCompilate, this test is IsNullOrEmpty, so a code made only of spaces
            // counts as filled in.
            get { return !string.IsNullOrEmpty(this.CodiceFiscale); }
        }

        /// <summary>
        /// presenza partiva iva
        /// </summary>
        public bool PartitaIvaCompilata
        {
            get { return !string.IsNullOrEmpty(this.PartitaIva); }
        }

        /// <summary>
        /// ritorna codice fiscale o in subordine partita iva se codice fiscale non compilato
        /// </summary>
        public string CodiceIdentificativo
        {
            get
            {
                // The result is null when both the fiscal code and the VAT number are empty or
                // null.
                return CodiceFiscaleCompilato ? CodiceFiscale : PartitaIva;
            }
        }

        public List<IContatto> ElencoContatti
        {
            get
            {
                // Returns a new list of the current contacts, so changes to the returned list do
                // not affect the collection.
                return Contatti.Cast<IContatto>().ToList();
            }
        }

        /// <summary>
        /// This is a mode switch read by ContattiPerComunicazioni. GetIndirizziEmail(bool)
        /// overwrites it and never restores it, so every later call to a contact helper uses the
        /// last value set.
        /// </summary>
        public bool SollecitoAutomatico { get; set; }

        public List<IContatto> ContattiPerComunicazioni
        {
            get
            {
                // With the flag off, every contact marked UtilizzaPerComunicazioni qualifies. With
                // it on, a contact must also be marked SollecitoAutomatico. The result is a fresh
                // list, empty when nothing qualifies.
                if (Contatti.Any(x => x.UtilizzaPerComunicazioni && (!SollecitoAutomatico || (SollecitoAutomatico && x.SollecitoAutomatico))))
                    return Contatti.Where(x => x.UtilizzaPerComunicazioni && (!SollecitoAutomatico || (SollecitoAutomatico && x.SollecitoAutomatico))).Cast<IContatto>().ToList();
                return new List<IContatto>();
            }
        }

        /// <summary>
        /// Reads all contacts of the requested type, including those not marked for communications.
        /// </summary>
        public List<string> GetRiferimentiPerTipo(TipoContatto tipo)
        {
            if (Contatti.Any(x => x.Tipologia == tipo))
                return Contatti.Where(x => x.Tipologia == tipo).Select(x => x.Riferimento).ToList();
            return new List<string>();
        }

        public List<IndirizzoEmail> GetIndirizziEmail(bool sollecitoAutomatico = false)
        {
            // Sets the shared flag before reading ContattiPerComunicazioni, so the default
            // argument false also resets the flag for later callers.
            this.SollecitoAutomatico = sollecitoAutomatico;

            var lst = ContattiPerComunicazioni;
            // Only Email and EmailPec contacts are returned. PEC contacts map to
            // TipoIndirizzoEmail.Pec, and all others map to Normale.
            if (lst.Any(x => x.Tipologia == Common.Enums.TipoContatto.Email || x.Tipologia == Common.Enums.TipoContatto.EmailPec))
                return
                    lst.Where(x => x.Tipologia == Common.Enums.TipoContatto.Email || x.Tipologia == Common.Enums.TipoContatto.EmailPec)
                        .Select(x => new IndirizzoEmail(x.Riferimento,
                            x.Tipologia == Common.Enums.TipoContatto.EmailPec
                                ? TipoIndirizzoEmail.Pec
                                : TipoIndirizzoEmail.Normale))
                        .ToList();

            return new List<IndirizzoEmail>();
        }

        public List<string> GetMobilePhones()
        {
            var lst = ContattiPerComunicazioni;
            if (lst.Any(x => x.Tipologia == Common.Enums.TipoContatto.Cellulare))
                return
                    lst.Where(x => x.Tipologia == Common.Enums.TipoContatto.Cellulare)
                        .Select(x => x.Riferimento)
                        .ToList();

            return new List<string>();
        }

        /// <summary>
        /// Returns the first mobile number in collection order among the communication contacts, or
        /// null when there is none.
        /// </summary>
        public string GetMobilePhone()
        {
            var lst = ContattiPerComunicazioni;
            if (lst.Any(x => x.Tipologia == Common.Enums.TipoContatto.Cellulare))
                return
                    lst.First(x => x.Tipologia == Common.Enums.TipoContatto.Cellulare).Riferimento;
            return null;
        }

        public string DescrizioneDestinatario => Denominazione;

        /// <summary>
        /// Goes through the filtered overload, so the result depends on the current
        /// SollecitoAutomatico value.
        /// </summary>
        public string[] IndirizziEmail => GetIndirizziEmail(new[] { TipoContatto.Email }).Select(x => x.Email).ToArray();

        public string[] IndirizziPec => GetIndirizziEmail(new[] { TipoContatto.EmailPec }).Select(x => x.Email).ToArray();

        /// <summary>
        /// Any contact type in tipiEmail is accepted. Every type other than EmailPec is tagged
        /// Normale, including types that are not email at all.
        /// </summary>
        public List<IndirizzoEmail> GetIndirizziEmail(IEnumerable<TipoContatto> tipiEmail)
        {
            var lst = ContattiPerComunicazioni;
            if (lst.Any(x => tipiEmail.Contains(x.Tipologia)))
                return
                    lst.Where(x => tipiEmail.Contains(x.Tipologia))
                        .Select(x => new IndirizzoEmail(x.Riferimento,
                            x.Tipologia == Common.Enums.TipoContatto.EmailPec
                                ? TipoIndirizzoEmail.Pec
                                : TipoIndirizzoEmail.Normale))
                        .ToList();

            return new List<IndirizzoEmail>();
        }

        /// <summary>
        /// Unlike the helpers above, this works on all contacts, not only those marked for
        /// communications. A null list returns every contact, and UtilizzaPerComunicazioni is
        /// carried into each result.
        /// </summary>
        public List<ContattoGenerico> GetContatti(List<TipoContatto> tipiEmail = null)
        {
            var c = Contatti;
            if (tipiEmail == null || c.Any(x => tipiEmail.Contains(x.Tipologia)))
                return
                    c.Where(x => tipiEmail == null || tipiEmail.Contains(x.Tipologia))
                        .Select(x => new ContattoGenerico(x.Riferimento, x.Tipologia, x.UtilizzaPerComunicazioni))
                        .ToList();

            return new List<ContattoGenerico>();
        }

        /// <summary>
        /// Follows the same filtering as GetMobilePhones, limited to fax contacts.
        /// </summary>
        public List<string> GetFaxList()
        {
            var lst = ContattiPerComunicazioni;
            if (lst.Any(x => x.Tipologia == Common.Enums.TipoContatto.Fax))
                return
                    lst.Where(x => x.Tipologia == Common.Enums.TipoContatto.Fax)
                        .Select(x => x.Riferimento)
                        .ToList();

            return new List<string>();
        }

        /// <summary>
        /// Summarises the email situation of the communication contacts. For example, two Email
        /// contacts and one PEC give EmailEPec, and one PEC alone gives Pec.
        /// </summary>
        public StatoEmail StatoEmail
        {
            get
            {
                var lst = ContattiPerComunicazioni;
                if (lst.Count == 0 || lst.Count(x => x.Tipologia == Common.Enums.TipoContatto.Email || x.Tipologia == Common.Enums.TipoContatto.EmailPec) == 0) return StatoEmail.Nessuno;

                int emails = lst.Count(x => x.Tipologia == Common.Enums.TipoContatto.Email);
                int pec = lst.Count(x => x.Tipologia == Common.Enums.TipoContatto.EmailPec);

                if (emails > 0 && pec > 0) return StatoEmail.EmailEPec;
                if (pec > 0) return StatoEmail.Pec;
                if (emails > 0) return StatoEmail.Email;

                return StatoEmail.Nessuno;
            }

        }


        public string Descrizione => Denominazione;

        public string DescrizioneLookup => Denominazione;

        /// <summary>
        /// True when at least one communication contact of type Email or EmailPec is marked
        /// SollecitoAutomatico. It reads the contacts directly, so the SollecitoAutomatico property
        /// of this object has no effect here.
        /// </summary>
        public bool SollecitiAbilitati
        {
            get
            {
                return Contatti.Any(x =>
                {
                    if (x.UtilizzaPerComunicazioni && (x.Tipologia == Common.Enums.TipoContatto.Email || x.Tipologia == Common.Enums.TipoContatto.EmailPec))
                        return x.SollecitoAutomatico;
                    return false;
                });
            }
        }

        /// <summary>
        /// Same classification as StatoEmail, but it counts contacts marked Scadenze instead of
        /// those marked for communications.
        /// </summary>
        public StatoAvvisi StatoAvvisi
        {
            get
            {
                var listaContatti = Contatti.Where(c => c.Scadenze).ToList();

                if (listaContatti.Count == 0 || listaContatti.Count(x => x.Tipologia == Common.Enums.TipoContatto.Email || x.Tipologia == Common.Enums.TipoContatto.EmailPec) == 0) return StatoAvvisi.Nessuno;

                int emails = listaContatti.Count(x => x.Tipologia == Common.Enums.TipoContatto.Email);
                int pec = listaContatti.Count(x => x.Tipologia == Common.Enums.TipoContatto.EmailPec);

                if (emails > 0 && pec > 0) return StatoAvvisi.EmailEPec;
                if (pec > 0) return StatoAvvisi.Pec;
                if (emails > 0) return StatoAvvisi.Email;

                return StatoAvvisi.Nessuno;
            }

        }

        /// <summary>
        /// Returns the link rows themselves, not the linked subjects.
        /// </summary>
        public List<SoggettoCollegato> DestinatariAggiuntivi =>
            SoggettiCollegati.Where(x => x.PerComunicazioni).ToList();

        /// <summary>
        /// This subject always comes first, followed by each linked destination marked
        /// PerComunicazioni. Duplicates are not removed.
        /// </summary>
        public List<Soggetto> SoggettiPerComunicazioni
        {
            get
            {
                var l = new List<Soggetto>();

                l.Add(this);
                if (this.SoggettiCollegati.Any(x => x.PerComunicazioni))
                    l.AddRange(SoggettiCollegati.Where(x => x.PerComunicazioni).Select(x => x.Destinazione).ToList());

                return l;
            }
        }

        /// <summary>
        /// Includes this subject only when its Tipo is Reale, plus the destinations of links marked
        /// SoggettoReale. OnSaving uses this list to decide which share rows survive.
        /// </summary>
        public List<Soggetto> SoggettiReali
        {
            get
            {
                var l = new List<Soggetto>();

                if (this.Tipo == TipoSoggetto.Reale)
                    l.Add(this);
                if (this.SoggettiCollegati.Any(x => x.SoggettoReale))
                    l.AddRange(this.SoggettiCollegati.Where(x => x.SoggettoReale).Select(x => x.Destinazione).ToList());

                return l;
            }
        }

        /// <summary>
        /// Produces one line per contact, ordered by type, in the form "short description:
        /// reference". The Any guard matters because Aggregate without a seed throws on an empty
        /// sequence.
        /// </summary>
        public string ContattiGriglia => Contatti.Any()
            ? Contatti.OrderBy(x => x.Tipologia).Select(c => $"{c.Tipologia.GetDescrizioneBreve()}: {c.Riferimento}")
                .Aggregate((cur, next) => cur + Environment.NewLine + next)
            : string.Empty;


        /// <summary>
        /// Explicit implementation that exposes the same default account through the interface's
        /// ContoCorrente type.
        /// </summary>
        ContoCorrente IContoCorrenteProvider.ContoCorrentePredefinito => this.ContoCorrentePredefinito;


        /// <summary>
        /// Returns the first account in collection order marked Predefinito, or null when none is.
        /// </summary>
        public ContoCorrenteSoggetto ContoCorrentePredefinito => this.ContiCorrenti.FirstOrDefault(x => x.Predefinito);

        #endregion

        #region metodi

        /// <summary>
        /// A null gestione means any gestione. The subject is active when one of its own
        /// intestatari is active.
        /// </summary>
        public bool IsSoggettoAttivo(Guid? gestione = null)
        {
            bool check = Intestatari.Where(b => gestione == null || b.Gestione.Id == (Guid)gestione).Any(n => n.IsSoggettoIntestatarioAttivo);

            // This fallback applies only to real subjects. It checks the intestatari of every
            // subject linking to this one, without looking at the link's SoggettoReale flag.
            if (!check && Tipo == TipoSoggetto.Reale)
                check = SoggettiOrigine.SelectMany(x => x.Origine.Intestatari.Where(b => gestione == null || b.Gestione.Id == (Guid)gestione)).Any(n => n.IsSoggettoIntestatarioAttivo);

            return check;
        }


        #region Fields

        /// <summary>
        /// Not stored in the database. When set, OnSaving skips share rebalancing for this save.
        /// </summary>
        [NonPersistent]
        public bool IgnoreOnSavingChanges { set; get; }
        
        /// <summary>
        /// True when the fiscal-code field holds a value that StringUtils.IsPartitaIva accepts.
        /// </summary>
        public bool SituazioneParticolareDetrazione => StringUtils.IsPartitaIva(this.CodiceFiscale);

        public List<ConvocazioneSoggetto> GetConvocazioni(DateTime? da = null, StatoAssemblea[] statiValidi = null)
        {
            if (Convocazioni == null)
                return new List<ConvocazioneSoggetto>();

            // Convocations with no Assemblea are dropped first, because the filters below
            // dereference it.
            var convocazioni = Convocazioni.Where(c => c.Assemblea != null).AsQueryable();

            // A null or empty state array means no state filter.
            if (statiValidi != null && statiValidi.Any())
                convocazioni = convocazioni.Where(c => statiValidi.Contains(c.Assemblea.Stato));

            // A convocation is kept when either its first or its second call date is on or after
            // da. A null date compares as false.
            if (da.HasValue)
                convocazioni = convocazioni.Where(c => c.Assemblea.PrimaConvocazioneData >= da || c.Assemblea.SecondaConvocazioneData >= da);

            return convocazioni.ToList();
        }

        /// <summary>
        /// Column lengths used by the Size attributes. Under XPO, a size of -1 for Note means an
        /// unlimited-length column.
        /// </summary>
        public sealed class FieldSizes
        {
            public const int CodiceFiscale = 16;
            public const int Denominazione = 300;
            public const int Note = -1;
            public const int PartitaIva = 11;
            public const int Presso = 50;
            public const int Titolo = 30;
            public const int WebUsername = 300;
            public const int WebPassword = 50;
            public const int WebEmail = 400;
        }

        /// <summary>
        /// Binds the new object to the given session, as XPO requires for persistence.
        /// </summary>
        public Soggetto(Session session) : base(session) { }

        [Size(FieldSizes.WebUsername)]
        [DisplayName("WebUsername")]
        public string WebUsername { get { return _webUsername; } set { SetPropertyValue("WebUsername", ref _webUsername, value); } }
        [Size(FieldSizes.WebPassword)]
        [DisplayName("WebPassword")]
        public string WebPassword { get { return _webPassword; } set { SetPropertyValue("WebPassword", ref _webPassword, value); } }
        /// <summary>
        /// Uses a literal size instead of a FieldSizes constant.
        /// </summary>
        [Size(500)]
        [System.ComponentModel.DisplayName("WebPasswordHash")]
        public string WebPasswordHash { get { return _webPasswordHash; } set { SetPropertyValue("WebPasswordHash", ref _webPasswordHash, value); } }
        [Size(300)]
        [DisplayName("WebLinkedUsername")]
        public string WebLinkedUsername { get { return _webLinkedUsername; } set { SetPropertyValue("WebLinkedUsername", ref _webLinkedUsername, value); } }
        [DisplayName("WebEnabled")]
        public bool WebEnabled { get { return _webEnabled; } set { SetPropertyValue("WebEnabled", ref _webEnabled, value); } }
        [Size(FieldSizes.WebEmail)]
        [DisplayName("WebEmail")]
        public string WebEmail { get { return _webEmail; } set { SetPropertyValue("WebEmail", ref _webEmail, value); } }
        [DisplayName("WebActivationCode")]
        public Guid? WebActivationCode { get { return _webActivationCode; } set { SetPropertyValue("WebActivationCode", ref _webActivationCode, value); } }
        [System.ComponentModel.DisplayName("WebAccessTime")]
        public DateTime? WebAccessTime { get { return _webAccessTime; } set { SetPropertyValue("WebAccessTime", ref _webAccessTime, value); } }
        [System.ComponentModel.DisplayName("WebLastAccessTime")]
        public DateTime? WebLastAccessTime { get { return _webLastAccessTime; } set { SetPropertyValue("WebLastAccessTime", ref _webLastAccessTime, value); } }
        [System.ComponentModel.DisplayName("WebAccessCount")]
        public int WebAccessCount { get { return _webAccessCount; } set { SetPropertyValue("WebAccessCount", ref _webAccessCount, value); } }
        [System.ComponentModel.DisplayName("WebLastCondominio")]
        public Guid WebLastCondominio { get { return _webLastCondominio; } set { SetPropertyValue("WebLastCondominio", ref _webLastCondominio, value); } }

        /// <summary>
        /// One end of the Studio-Soggetto association. Setting this property also updates the
        /// studio's side.
        /// </summary>
        [Association("Studio-Soggetto")]
        [DisplayName("Studio")]
        public StudioAmministratori Studio { get { return _studio; } set { SetPropertyValue("Studio", ref _studio, value); } }

        [Size(FieldSizes.Titolo)]
        [DisplayName("Titolo")]
        public string Titolo { get { return _titolo; } set { SetPropertyValue("Titolo", ref _titolo, value); } }
        [Size(FieldSizes.Denominazione)]
        [DisplayName("Denominazione")]
        public string Denominazione { get { return _denominazione; } set { SetPropertyValue("Denominazione", ref _denominazione, value); } }
        [Size(FieldSizes.Presso)]
        [DisplayName("Presso")]
        public string Presso { get { return _presso; } set { SetPropertyValue("Presso", ref _presso, value); } }
        [DisplayName("ContrattoAttivo")]
        public bool ContrattoAttivo { get { return _contrattoAttivo; } set { SetPropertyValue("ContrattoAttivo", ref _contrattoAttivo, value); } }
        /// <summary>
        /// Aggregated means the address object is owned by this subject and is deleted together
        /// with it.
        /// </summary>
        [Aggregated, DisplayName("Indirizzo")]
        public Indirizzo Indirizzo { get { return _indirizzo; } set { SetPropertyValue("Indirizzo", ref _indirizzo, value); } }
        /// <summary>
        /// Read by IndirizzoPerCorrispondenza to choose which address to use.
        /// </summary>
        [System.ComponentModel.DisplayName("UsaIndirizzoCorrispondenza")]
        public bool UsaIndirizzoCorrispondenza
        {
            get { return _usaIndirizzoCorrispondenza; }
            set
            {
                SetPropertyValue("UsaIndirizzoCorrispondenza", ref _usaIndirizzoCorrispondenza, value);
            }
        }
        [Aggregated, DisplayName("Indirizzo corrispondenza")]
        public Indirizzo IndirizzoCorrispondenza { get { return _indirizzoCorrispondenza; } set { SetPropertyValue("IndirizzoCorrispondenza", ref _indirizzoCorrispondenza, value); } }
        [Size(200)]
        public string Cognome { get { return _cognome; } set { SetPropertyValue("Cognome", ref _cognome, value); } }
        [Size(200)]
        public string Nome { get { return _nome; } set { SetPropertyValue("Nome", ref _nome, value); } }
        public Sesso Sesso { get { return _sesso; } set { SetPropertyValue("Sesso", ref _sesso, value); } }
        public bool EsoneroRitenuta { get { return _esoneroritenuta; } set { SetPropertyValue("EsoneroRitenuta", ref _esoneroritenuta, value); } }
        [Size(200)]
        public string LuogoNascita { get { return _luogoNascita; } set { SetPropertyValue("LuogoNascita", ref _luogoNascita, value); } }
        [Size(2)]
        public string SiglaPorivniciaNascita { get { return _siglaPorivniciaNascita; } set { SetPropertyValue("SiglaPorivniciaNascita", ref _siglaPorivniciaNascita, value); } }
        public DateTime? DataNascita { get { return _dataNascita; } set { SetPropertyValue("DataNascita", ref _dataNascita, value); } }

        [DisplayName("Codice Fiscale")]
        public string CodiceFiscale { get { return _codiceFiscale; } set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); } }
        [DisplayName("Partita Iva")]
        public string PartitaIva { get { return _partitaIva; } set { SetPropertyValue("PartitaIva", ref _partitaIva, value); } }
        [Size(FieldSizes.Note)]
        [DisplayName("Note")]
        public string Note { get { return _note; } set { SetPropertyValue("Note", ref _note, value); } }
        [DisplayName("ModalitaComunicazioni")]
        public ModalitaComunicazioni ModalitaComunicazioni { get { return _modalitaComunicazioni; } set { SetPropertyValue("ModalitaComunicazioni", ref _modalitaComunicazioni, value); } }
        [System.ComponentModel.DisplayName("Tipo")]
        public TipoSoggetto Tipo { get { return _tipo; } set { SetPropertyValue("Tipo", ref _tipo, value); } }
        [DisplayName("Pec")] 
        public string Pec { get { return _pec; } set { SetPropertyValue("Pec", ref _pec, value); } }

        /// <summary>
        /// New subjects start with "IT". A loaded record overwrites this with its stored value.
        /// </summary>
        private string _nazione = "IT";
        [Size(2), DisplayName("Nazione")]
        public string Nazione { get { return _nazione; } set { SetPropertyValue("Nazione", ref _nazione, value); } }

        [System.ComponentModel.DisplayName("ReminderGroup")]
        public bool ReminderGroup { get { return _ReminderGroup; } set { SetPropertyValue("ReminderGroup", ref _ReminderGroup, value); } }

        /// <summary>
        /// Uses nameof, so a rename keeps the change notification in sync with the property name.
        /// </summary>
        public string CodiceDestinatarioSDI
        {
            get => _CodiceDestinatarioSDI;
            set => SetPropertyValue(nameof(CodiceDestinatarioSDI), ref _CodiceDestinatarioSDI, value);
        }

        /// <summary> 
        /// Username utilizzato dall'accesso tramite API.
        /// </summary>
        [Size(100)]
        [DisplayName("Username API")]
        public string Username
        {
            get => _Username;
            set => SetPropertyValue(nameof(Username), ref _Username, value);
        }

        /// <summary>
        /// Nullable, so a subject that has never logged in has no value here.
        /// </summary>
        [DisplayName("LastMyRaldaVikLogin")]
        public DateTime? LastMyRaldaVikLogin
        {
            get { return _lastMyRaldaVikLogin; }
            set { SetPropertyValue("LastMyRaldaVikLogin", ref _lastMyRaldaVikLogin, value); }
        }

        /// <summary>
        /// Declared not nullable at the column level.
        /// </summary>
        [Nullable(false)]
        [DisplayName("MyRaldaVikLoginNumber")]
        public int MyRaldaVikLoginNumber
        {
            get { return _myRaldaVikLoginNumber; }
            set { SetPropertyValue(nameof(MyRaldaVikLoginNumber), ref _myRaldaVikLoginNumber, value); }
        }

        /// <summary>
        /// The column default of true applies at the database level. A newly constructed object
        /// still starts with the field's default of false until it is set.
        /// </summary>
        [Nullable(false)]
        [ColumnDefaultValue(true)]
        [DisplayName("MyRaldaVikPushEnabled")]
        public bool MyRaldaVikPushEnabled
        {
            get { return _myRaldaVikPushEnabled; }
            set { SetPropertyValue(nameof(MyRaldaVikPushEnabled), ref _myRaldaVikPushEnabled, value); }
        }

        #region collections

        /// <summary>
        /// Aggregated with DeleteOnRemove, so removing an entry from this collection deletes it
        /// rather than just unlinking it.
        /// </summary>
        [DoNotClone, Aggregated, Association("Soggetto-ProfiloAbilitazioneSoggetto"), DeleteOnRemove]
        public XPCollection<ProfiloAbilitazioneSoggetto> CondominiWebAssociati { get { return GetCollection<ProfiloAbilitazioneSoggetto>("CondominiWebAssociati"); } }

        [Association("Soggetto-ContattoSoggetto"), Aggregated, DeleteOnRemove]
        public XPCollection<ContattoSoggetto> Contatti { get { return GetCollection<ContattoSoggetto>("Contatti"); } }

        [Association("Soggetto-ComunicazioneWebSoggetto"), Aggregated, DeleteOnRemove]
        public XPCollection<Web.ComunicazioneWebSoggetto> ComunicazioniWeb { get { return GetCollection<Web.ComunicazioneWebSoggetto>("ComunicazioniWeb"); } }

        [Association("Soggetto-ContattoSoggettoPrivato"), Aggregated, DeleteOnRemove]
        public XPCollection<ContattoSoggettoPrivato> ContattiPrivati { get { return GetCollection<ContattoSoggettoPrivato>("ContattiPrivati"); } }

        /// <summary>
        /// Not aggregated. OnDeleting refuses deletion while any intestatario remains, and OnSaving
        /// rebalances each intestatario's shares.
        /// </summary>
        [Association("Soggetto-IntestatarioUnitaImmobiliare")]
        public XPCollection<IntestatarioUnitaImmobiliare> Intestatari { get { return GetCollection<IntestatarioUnitaImmobiliare>("Intestatari"); } }

        /// <summary>
        /// Links blocking deletion: OnDeleting throws while any versamento is attached.
        /// </summary>
        [Association("Soggetto-Versamento")]
        public XPCollection<Versamento> Versamenti { get { return GetCollection<Versamento>("Versamenti"); } }

        [Association("Soggetto-VersamentoOltreGestione")]
        public XPCollection<VersamentoOltreGestione> VersamentiOltreGestione { get { return GetCollection<VersamentoOltreGestione>("VersamentiOltreGestione"); } }

        [Association("Soggetto-AvvisoPagamento"), DeleteOnRemove]
        public XPCollection<AvvisoPagamento> AvvisiPagamento { get { return GetCollection<AvvisoPagamento>("AvvisiPagamento"); } }

        [Association("Soggetto-Sollecito")]
        public XPCollection<Sollecito> Solleciti { get { return GetCollection<Sollecito>("Solleciti"); } }

        [Association("Soggetto-DisposizioneMav")]
        public XPCollection<DisposizioneMav> DisposizioniMav { get { return GetCollection<DisposizioneMav>("DisposizioniMav"); } }

        [Association("Soggetto-Disposizione896")]
        public XPCollection<Disposizione896> Disposizioni896 { get { return GetCollection<Disposizione896>("Disposizioni896"); } }

        /// <summary>
        /// Aggregated log rows. OnDeleting still blocks deletion while any exist.
        /// </summary>
        [Association("Soggetto-Record14"), Aggregated, DisplayName("LogRecord14")]
        public XPCollection<LogRecord14> LogRecord14 { get { return GetCollection<LogRecord14>("LogRecord14"); } }

        [Association("Soggetto-ConvocazioneSoggetto"), Aggregated, DeleteOnRemove, DoNotClone]
        public XPCollection<ConvocazioneSoggetto> Convocazioni { get { return GetCollection<ConvocazioneSoggetto>("Convocazioni"); } }

        [Association("Soggetto-ProspettoDetrazione"), Aggregated, DoNotClone]
        public XPCollection<ProspettoDetrazione> DetrazioniFiscali { get { return GetCollection<ProspettoDetrazione>("DetrazioniFiscali"); } }

        [Association("Soggetto-ProspettoDetrazione-Beneficiario"), Aggregated, DoNotClone]
        public XPCollection<ProspettoDetrazione> DetrazioniFiscaliBeneficiario { get { return GetCollection<ProspettoDetrazione>("DetrazioniFiscaliBeneficiario"); } }

        /// <summary>
        /// Links where this subject is the origin. Their Destinazione is used by SoggettiReali,
        /// SoggettiPerComunicazioni and DestinatariAggiuntivi.
        /// </summary>
        [Association("Soggetto-SoggettoCollegato-Origine"), Aggregated, DeleteOnRemove]
        public XPCollection<SoggettoCollegato> SoggettiCollegati { get { return GetCollection<SoggettoCollegato>("SoggettiCollegati"); } }

        /// <summary>
        /// Links where this subject is the destination. IsSoggettoAttivo and GetCondominiAssociati
        /// follow their Origine.
        /// </summary>
        [Association("Soggetto-SoggettoCollegato-Destinazione"), Aggregated, DeleteOnRemove]
        public XPCollection<SoggettoCollegato> SoggettiOrigine { get { return GetCollection<SoggettoCollegato>("SoggettiOrigine"); } }

        [Association("Soggetto-PresenzaSoggetto"), Aggregated, DoNotClone]
        public XPCollection<PresenzaSoggetto> PresenzeAssemblee { get { return GetCollection<PresenzaSoggetto>("PresenzeAssemblee"); } }

        [Association("Soggetto-ContoCorrenteSoggetto"), Aggregated, DeleteOnRemove]
        public XPCollection<ContoCorrenteSoggetto> ContiCorrenti { get { return GetCollection<ContoCorrenteSoggetto>("ContiCorrenti"); } }

        /// <summary>
        /// Share rows in which this subject is the real party. OnSaving edits the rows held by each
        /// intestatario, not this collection.
        /// </summary>
        [Association("Soggetto-SoggettoRealeQuota"), Aggregated, DoNotClone, DeleteOnRemove]
        public XPCollection<SoggettoRealeQuota> QuoteSoggettiReali { get { return GetCollection<SoggettoRealeQuota>("QuoteSoggettiReali"); } }

        [Association("Soggetto-CertificazioneBeniImmobiliProspettoSoggetto"), Aggregated, DeleteOnRemove, DoNotClone]
        public XPCollection<CertificazioneBeniImmobiliProspettoSoggetto> CertificazioniBeniImmobili { get { return GetCollection<CertificazioneBeniImmobiliProspettoSoggetto>("CertificazioniBeniImmobili"); } }

        /// <summary>
        /// Not stored. It is a context slot that callers can set and read.
        /// </summary>
        [NonPersistent]
        public Condominio CondominioRiferimento { get; set; }

        [Association("Soggetto-RegistroAnagrafeRigaManuale")]
        public XPCollection<RegistroAnagrafeRigaManuale> RigheRegistroAnagrafeManuali { get { return GetCollection<RegistroAnagrafeRigaManuale>("RigheRegistroAnagrafeManuali"); } }

        /// <summary>
        /// OnDeleting drops this relation before deletion instead of blocking on it.
        /// </summary>
        [Association("Soggetto-Documento")]
        public XPCollection<Documento> DocumentiPersonali { get { return GetCollection<Documento>("DocumentiPersonali"); } }

        /// <summary>
        /// OnDeleting blocks deletion while the subject sits on any condominium council.
        /// </summary>
        [Association("Soggetto-ConsigliereCondominio")]
        public XPCollection<ConsigliereCondominio> Consiglieri { get { return GetCollection<ConsigliereCondominio>("Consiglieri"); } }

        /// <summary>
        /// Both intervention associations block deletion in OnDeleting.
        /// </summary>
        [Association("Soggetto-Intervento-Segnalante"), DoNotClone]
        public XPCollection<Intervento> InterventiSegnalanti { get { return GetCollection<Intervento>("InterventiSegnalanti"); } }

        [Association("Soggetto-Intervento-Referente"), DoNotClone]
        public XPCollection<Intervento> InterventiReferente { get { return GetCollection<Intervento>("InterventiReferente"); } }

        [Association("Soggetto-SoggettoSinistro"), DoNotClone]
        public XPCollection<SoggettoSinistro> SoggettiSinistro { get { return GetCollection<SoggettoSinistro>(nameof(SoggettiSinistro)); } }

        [Association("Soggetto-DilazioneRateCondomino"), DoNotClone]
        public XPCollection<DilazioneRateCondomino> Dilazioni { get { return GetCollection<DilazioneRateCondomino>(nameof(Dilazioni)); } }

        [Association("Soggetto-PraticaDetrazioneFiscale"), DoNotClone]
        public XPCollection<PraticaDetrazioneFiscale> IncaricatoPratiche { get { return GetCollection<PraticaDetrazioneFiscale>(nameof(IncaricatoPratiche)); } }

        [Association("Soggetto-ControparteCensitaPratica"), DoNotClone]
        public XPCollection<ControparteCensitaPratica> ContropartiPratiche { get { return GetCollection<ControparteCensitaPratica>(nameof(ContropartiPratiche)); } }

        [Association("Soggetto-DistintaBonifico"), Aggregated, DoNotClone]
        public XPCollection<DistintaBonificoSoggetto> DistinteBonificiSoggetti { get { return GetCollection<DistintaBonificoSoggetto>(nameof(DistinteBonificiSoggetti)); } }

        [Association("Soggetto-InterventoSollecito")]
        public XPCollection<InterventoSollecito> InterventoSolleciti { get { return GetCollection<InterventoSollecito>(nameof(InterventoSolleciti)); } }

        [Association("Soggetto-InterventoReclamo")]
        public XPCollection<InterventoReclamo> InterventoReclami { get { return GetCollection<InterventoReclamo>(nameof(InterventoReclami)); } }

        [Association("AssembleaVotazioneVoto-Soggetto")]
        public XPCollection<AssembleaVotazioneVoto> Voti { get { return GetCollection<AssembleaVotazioneVoto>(nameof(Voti)); } }

        [Association("SoggettoContatto-IndirizziEmail"), Aggregated, DeleteOnRemove]
        public XPCollection<Studi.IndirizzoEmail> IndirizziMessaggiEmail { get { return GetCollection<Studi.IndirizzoEmail>(nameof(IndirizziMessaggiEmail)); } }

        [Association("Soggetto-ProspettoDetrazioneImportiCir-Beneficiario"), Aggregated, DoNotClone]
        public XPCollection<ProspettoDetrazioneImportiCir> ProspettiDetrazioniImportiCirComeBeneficiario { get { return GetCollection<ProspettoDetrazioneImportiCir>("ProspettiDetrazioniImportiCirComeBeneficiario"); } }

        [Association("Soggetto-ProspettoDetrazioneImportiCir-Cessionario"), Aggregated, DoNotClone]
        public XPCollection<ProspettoDetrazioneImportiCir> ProspettiDetrazioniImportiCirComeCessionario { get { return GetCollection<ProspettoDetrazioneImportiCir>("ProspettiDetrazioniImportiCirComeCessionario"); } }

        [Association("Soggetto-ProspettoDetrazioneImportiCalcolatiPrecompilata"), Aggregated]
        public XPCollection<ProspettoDetrazioneImportiPrecompilata> ProspettiDetrazioniImportiPrecompilataComeBeneficiario { get { return GetCollection<ProspettoDetrazioneImportiPrecompilata>("ProspettiDetrazioniImportiPrecompilataComeBeneficiario"); } }

        /// <summary>
        /// Aggregated with DeleteOnRemove. Both GetQuoteDetrazioneIntestatari overloads read from
        /// this collection.
        /// </summary>
        [Association("Soggetto-SoggettoIntestatarioQuotaDetrazione"), Aggregated, DeleteOnRemove]
        public XPCollection<SoggettoIntestatarioQuotaDetrazione> QuoteDetrazioneIntestatari { get { return GetCollection<SoggettoIntestatarioQuotaDetrazione>("QuoteDetrazioneIntestatari"); } }

        #endregion

        /// <summary>
        /// Returns upper-case names of the two owned address objects and Note to the base class.
        /// </summary>
        protected override string[] CustomPropertiesToSkip()
        {
            return new[] { "INDIRIZZO", "INDIRIZZOCORRISPONDENZA", "NOTE" };
        }

        /// <summary>
        /// Runs only for newly created objects, not for loaded ones. Both owned addresses are
        /// created here, so address helpers such as CompilaIndirizzoDaCondominio can write into
        /// them straight away.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Indirizzo = new Indirizzo(Session);
            this.IndirizzoCorrispondenza = new Indirizzo(Session);
        }
        #endregion
        #endregion
    }
}
