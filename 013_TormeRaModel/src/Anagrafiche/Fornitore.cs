/*
 * Persists a supplier record through the XPO session: identity, tax and withholding settings,
 * addresses, web access fields, and the associations to invoices, payments, interventions,
 * policies and other records that point at a supplier. Property setters go through
 * SetPropertyValue so the session tracks each change, and AfterConstruction fills defaults only
 * for newly created records. Read-only properties derive contact lists, email state and postal
 * names from the Contatti collection, most of them filtered to contacts marked for communications.
 * AccorpaFornitori merges other suppliers into this one by re-pointing the related records it
 * queries, copying accounts, branches and sectors, deleting the merged suppliers and committing
 * only when no notice was raised. Three statistic properties query the latest invoice, expense and
 * payment dates once per instance and cache them in a dictionary.
 */
#region
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Condomini.Sinistri;
using TormeRa.Model.Documenti;
using TormeRa.Model.Fatture;
using TormeRa.Model.Fatture.Dilazione;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Scadenzario.Scadenze;
using TormeRa.Model.Spese;
using TormeRa.Model.Spese.AutomatismiSuddivisione;
using TormeRa.Model.Studi;
using TormeRa.Common.Segnalazioni;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using DetrazioniCapitolo = TormeRa.Model.DetrazioniFiscali.ProspettoDetrazioneImportiCir;
using TipoCosto = TormeRa.Model.FattWeb.TipoCosto;
using FornitoreCondominio = TormeRa.Model.Condomini.FornitoreCondominio;
using FatturaPassiva = TormeRa.Model.FattWeb.Fatturazione.FatturaPassiva;

#endregion

namespace TormeRa.Model.Anagrafiche {
    using Common = TormeRa.Common;
    using CondizionePagamento = TormeRa.Model.Fatture.CondizionePagamento;
    /// <summary>
    /// Validation rules live in FornitoreValidator, bound through the FluentValidation attribute,
    /// so rules about required or well-formed fields are not enforced by the setters here, which
    /// store any value they receive.
    /// </summary>
    [Validator(typeof (FornitoreValidator))]
    public class Fornitore : ConvertedEntity<Guid>, IDestinatarioComunicazione, IIndirizzoEtichetta, IContattiProvider,
        IContoCorrenteProvider, IContattiComunicazioniProvider, IDestinatarioEmail,ILookupItem {
        /// <summary>
        /// Column lengths shared by the Size attributes below, so the storage width and any code
        /// that reads these constants agree on the same limit.
        /// </summary>
        public sealed class FieldSizes {
            /// <summary>
            /// Supplier code width; longer values exceed the column declared through Size.
            /// </summary>
            public const int Codice = 10;
            public const int Titolo = 30;
            public const int Presso = 50;
            public const int Denominazione = 250;
            public const int DenominazioneAlternativa = 250;
            public const int Cognome = 200;
            public const int Nome = 200;
            public const int LuogoNascita = 200;
            /// <summary>
            /// Two characters, the width of a province abbreviation.
            /// </summary>
            public const int SiglaProvinciaNascita = 2;
            public const int Refernte = 250;
            /// <summary>
            /// Sixteen characters, the length of a personal fiscal code.
            /// </summary>
            public const int CodiceFiscale = 16;
            /// <summary>
            /// Eleven characters, the length of a VAT number.
            /// </summary>
            public const int PartitaIva = 11;
            public const int CodiceTributo = 15;
            public const int Causale770 = 5;
            /// <summary>
            /// In XPO a size of -1 means an unlimited text column, so Note is not truncated.
            /// </summary>
            public const int Note = -1;
        }
        /// <summary>
        /// Backing fields for the persistent properties; each is written only through
        /// SetPropertyValue in its setter so that change tracking sees the update.
        /// </summary>
        private string _codice;
        private string _titolo;
        private string _presso;
        private string _denominazione;
        private string _denominazioneAlternativa;
        private string _cognome;
        private string _nome;
        private Sesso _sesso;
        private DateTime? _dataNascita;
        private string _luogoNascita;
        private string _siglaPorivniciaNascita;
        private string _referente;
        private TipologiaFornitore _tipo;
        private TipoCosto _tipoCosto;
        private string _codiceFiscale;
        private string _partitaIva;
        private Indirizzo _indirizzo;
        private Indirizzo _indirizzoFiscale;
        private bool _indirizzoFiscaleUsaIndirizzoNormale;
        private string _note;
        private int _percentualeRitenuta;
        private int _aliquotaIva;
        private string _codiceTributo;
        /// <summary>
        /// Backs a non-persistent property, so its value lives only for the life of this object and
        /// is never stored.
        /// </summary>
        private string _codiceTributoTmp;
        private string _causale770;
        private bool _soggettoModelloAc;
        private bool _soggettoModello770;
        private bool _soggettoRegimeMinimi;
        /// <summary>
        /// Nullable so that records where this choice was never made can be told apart from an
        /// explicit false; SoggettoRegimeMinimiOLDART27NotNull reads it as false.
        /// </summary>
        private bool? _soggettoRegimeMinimiOLDART27;
        private ModalitaComunicazioni _modalitaComunicazioni;
        private Web.PubblicazioneWeb _pubblicazioneWeb;
        private string _webUsername;
        private string _webPassword;
        private bool _webPasswordPersonalizzata;
        private string _webPasswordHash;
        private bool _webEnabled;
        private bool _durcAttivaVerifica;
        private DateTime? _durcDataScadenza;
        /// <summary>
        /// New records start with "IT"; the Nazione column holds two characters.
        /// </summary>
        private string _nazione = "IT";
        /// <summary>
        /// Nullable storage, but the Tipologia getter never hands back null.
        /// </summary>
        private TipoFornitore? _tipologia;
        private string _regimeFiscale;
        private string _CodiceDestinatarioSDI;
        private int _percentualeINPS;
        private string _Appuser;
        private bool _sospeso;
        private bool _convenzionato;
        private string _exStudio;
        private CondizionePagamento _condizionePagamento;
        private bool _cassaPrevidenziale;
        private decimal _percentualecassa;
        private string _tipoCassa;
        private string _campoInps;
        private bool _daCompletare;
        private bool? _limiteInterventiBloccante;
        private int? _limiteInterventi;
        private int? _tempisticaAccettazioneInterventi;
        private DateTime? _lastMyRaldaVikLogin;
        private int _myRaldaVikLoginNumber;
        private bool _myRaldaVikPushEnabled;
        private bool _fornitoreFittizio;
        private bool _FatturaConsideraCampoRitenuta;
        /// <summary>
        /// Keys into StatValues for the three cached statistics at the end of the class.
        /// </summary>
        private const string STAT_ULTIMA_DATA_FATTURA = "UltimaDataFattura";
        private const string STAT_ULTIMA_DATA_SPESA = "UltimaDataSpesa";
        private const string STAT_ULTIMA_DATA_PAGAMENTO = "UltimaDataPagamento";
        /// <summary>
        /// Per-instance cache for the statistic properties; an entry is added on first read and
        /// never refreshed, so a later invoice or payment is not seen by this same object.
        /// </summary>
        private Dictionary<string, object> StatValues = new Dictionary<string, object>();
        /// <summary>
        /// Parameterless constructor with no session; the session-taking overload below is the one
        /// XPO uses to bind the object to a session.
        /// </summary>
        public Fornitore() { }

    /// <summary>
    /// Binds the object to the given session so that its property changes and collections are
    /// tracked there.
    /// </summary>
    public Fornitore(Session session)
        : base(session) {
    }

        /// <summary>
        /// Each persistent property follows the same shape: the getter returns the field, and the
        /// setter passes the property name and field to SetPropertyValue, which stores the value
        /// and raises the change notification.
        /// </summary>
        [Size(FieldSizes.Codice)]
        [DisplayName("Codice")]
        public string Codice {
            get { return _codice; }
            set { SetPropertyValue("Codice", ref _codice, value); }
        }

        [Size(FieldSizes.Titolo)]
        [System.ComponentModel.DisplayName("Titolo")]
        public string Titolo {
            get { return _titolo; }
            set { SetPropertyValue("Titolo", ref _titolo, value); }
        }

        [Size(FieldSizes.Presso)]
        [System.ComponentModel.DisplayName("Presso")]
        public string Presso {
            get { return _presso; }
            set { SetPropertyValue("Presso", ref _presso, value); }
        }

        /// <summary>
        /// Primary name; ToString, DescrizioneLookup, DescrizioneDestinatario and
        /// DenominazionePostale all start from this value.
        /// </summary>
        [Size(FieldSizes.Denominazione)]
        [DisplayName("Denominazione")]
        public string Denominazione {
            get { return _denominazione; }
            set { SetPropertyValue("Denominazione", ref _denominazione, value); }
        }

        /// <summary>
        /// When filled, GetDescrizioneConsuntivo shows this instead of Denominazione.
        /// </summary>
        [Size(FieldSizes.DenominazioneAlternativa)]
        [DisplayName("DenominazioneAlternativa")]
        public string DenominazioneAlternativa {
            get { return _denominazioneAlternativa; }
            set { SetPropertyValue("DenominazioneAlternativa", ref _denominazioneAlternativa, value); }
        }

        [Size(FieldSizes.Cognome)]
        [DisplayName("Cognome")]
        public string Cognome {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        [Size(FieldSizes.Nome)]
        [DisplayName("Nome")]
        public string Nome {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        [DisplayName("Sesso")]
        public Sesso Sesso {
            get { return _sesso; }
            set { SetPropertyValue("Sesso", ref _sesso, value); }
        }

        [DisplayName("Data Nascita")]
        public DateTime? DataNascita {
            get { return _dataNascita; }
            set { SetPropertyValue("DataNascita", ref _dataNascita, value); }
        }

        [Size(FieldSizes.LuogoNascita)]
        [DisplayName("Luogo Nascita")]
        public string LuogoNascita {
            get { return _luogoNascita; }
            set { SetPropertyValue("LuogoNascita", ref _luogoNascita, value); }
        }

        [Size(FieldSizes.SiglaProvinciaNascita)]
        [DisplayName("Sigla Porivnicia Nascita")]
        public string SiglaPorivniciaNascita {
            get { return _siglaPorivniciaNascita; }
            set { SetPropertyValue("SiglaPorivniciaNascita", ref _siglaPorivniciaNascita, value); }
        }

        [Size(FieldSizes.Refernte)]
        [DisplayName("Referente")]
        public string Referente {
            get { return _referente; }
            set { SetPropertyValue("Referente", ref _referente, value); }
        }

        [DisplayName("Tipo")]
        public TipologiaFornitore Tipo {
            get { return _tipo; }
            set { SetPropertyValue("Tipo", ref _tipo, value); }
        }

    /// <summary>
    /// TipoCosto
    /// </summary>
    [DisplayName(@"TipoCosto")]
    [Persistent(@"CHA_TipoCosto")]
    public TipoCosto TipoCosto {
        get { return _tipoCosto; }
        set { SetPropertyValue<TipoCosto>(nameof(TipoCosto), ref _tipoCosto, value); }
    }

    [Size(FieldSizes.CodiceFiscale)]
        [DisplayName("Codice Fiscale")]
        public string CodiceFiscale {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        [Size(FieldSizes.PartitaIva)]
        [DisplayName("Partita Iva")]
        public string PartitaIva {
            get { return _partitaIva; }
            set { SetPropertyValue("PartitaIva", ref _partitaIva, value); }
        }

        /// <summary>
        /// Aggregated means the address object is owned by this supplier and is deleted together
        /// with it.
        /// </summary>
        [Aggregated]
        [DisplayName("Indirizzo")]
        public Indirizzo Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue<Indirizzo>("Indirizzo", ref _indirizzo, value); }
        }

        /// <summary>
        /// Second owned address, used when IndirizzoFiscaleUsaIndirizzoNormale is off;
        /// IndirizzoFiscaleCorrente picks between the two.
        /// </summary>
        [Aggregated]
        [DisplayName("IndirizzoFiscale")]
        public Indirizzo IndirizzoFiscale
        {
            get { return _indirizzoFiscale; }
            set { SetPropertyValue<Indirizzo>("IndirizzoFiscale", ref _indirizzoFiscale, value); }
        }

        /// <summary>
        /// When true, IndirizzoFiscaleCorrente returns Indirizzo in place of IndirizzoFiscale, as
        /// long as Indirizzo is not null.
        /// </summary>
        [DisplayName("IndirizzoFiscaleUsaIndirizzoNormale")]
        public bool IndirizzoFiscaleUsaIndirizzoNormale {
            get { return _indirizzoFiscaleUsaIndirizzoNormale; }
            set { SetPropertyValue("IndirizzoFiscaleUsaIndirizzoNormale", ref _indirizzoFiscaleUsaIndirizzoNormale, value); }
        }

        [Size(FieldSizes.Note), DisplayName("Note")]
        public string Note {
            get { return _note; }
            set { SetPropertyValue("Note", ref _note, value); }
        }

        /// <summary>
        /// Whole-number percentage, for example 20 for twenty percent.
        /// </summary>
        [DisplayName("Percentuale Ritenuta")]
        public int PercentualeRitenuta {
            get { return _percentualeRitenuta; }
            set { SetPropertyValue("PercentualeRitenuta", ref _percentualeRitenuta, value); }
        }

        /// <summary>
        /// Whole-number VAT rate; AfterConstruction sets 22 on new records.
        /// </summary>
        [DisplayName("AliquotaIva")]
        public int AliquotaIva {
            get { return _aliquotaIva; }
            set { SetPropertyValue("AliquotaIva", ref _aliquotaIva, value); }
        }

        [Size(FieldSizes.CodiceTributo)]
        [DisplayName("Codice Tributo")]
        public string CodiceTributo {
            get { return _codiceTributo; }
            set { SetPropertyValue("CodiceTributo", ref _codiceTributo, value); }
        }

        /// <summary>
        /// NonPersistent keeps this out of the table; the Size attribute only shares the width of
        /// CodiceTributo.
        /// </summary>
        [NonPersistent]
        [Size(FieldSizes.CodiceTributo)]
        public string CodiceTributoTmp
        {
            get { return _codiceTributoTmp; }
            set { SetPropertyValue("CodiceTributoTmp", ref _codiceTributoTmp, value); }
        }

        [Size(FieldSizes.Causale770)]
        [DisplayName("Causale 770")]
        public string Causale770 {
            get { return _causale770; }
            set { SetPropertyValue("Causale770", ref _causale770, value); }
        }

        [DisplayName("Soggetto a Modello Ac")]
        public bool SoggettoModelloAc {
            get { return _soggettoModelloAc; }
            set { SetPropertyValue("SoggettoModelloAc", ref _soggettoModelloAc, value); }
        }

        [DisplayName("Soggetto a Modello 770")]
        public bool SoggettoModello770 {
            get { return _soggettoModello770; }
            set { SetPropertyValue("SoggettoModello770", ref _soggettoModello770, value); }
        }

        [System.ComponentModel.DisplayName("SoggettoRegimeMinimi")]
        public bool SoggettoRegimeMinimi {
            get { return _soggettoRegimeMinimi; }
            set { SetPropertyValue(nameof(SoggettoRegimeMinimi), ref _soggettoRegimeMinimi, value); }
        }

        /// <summary>
        /// Alias of SoggettoRegimeMinimi with no storage of its own; setting SoggettoRegimeMinimi
        /// changes this value too.
        /// </summary>
        public bool SoggettoForfettario => SoggettoRegimeMinimi;

        [System.ComponentModel.DisplayName("SoggettoRegimeMinimiOLDART27")]
        public bool? SoggettoRegimeMinimiOLDART27
        {
            get { return _soggettoRegimeMinimiOLDART27; }
            set { SetPropertyValue(nameof(SoggettoRegimeMinimiOLDART27), ref _soggettoRegimeMinimiOLDART27, value); }
        }

        /// <summary>
        /// Collapses the nullable flag for callers that need a plain bool: null and false both give
        /// false.
        /// </summary>
        public bool SoggettoRegimeMinimiOLDART27NotNull => _soggettoRegimeMinimiOLDART27 ?? false;

        [DisplayName("ModalitaComunicazioni")]
        public ModalitaComunicazioni ModalitaComunicazioni {
            get { return _modalitaComunicazioni; }
            set { SetPropertyValue<ModalitaComunicazioni>("ModalitaComunicazioni", ref _modalitaComunicazioni, value); }
        }

        [System.ComponentModel.DisplayName("PubblicazioneWeb")]
        public Web.PubblicazioneWeb PubblicazioneWeb {
            get { return _pubblicazioneWeb; }
            set { SetPropertyValue<Web.PubblicazioneWeb>("PubblicazioneWeb", ref _pubblicazioneWeb, value); }
        }

        [Size(300)]
        [System.ComponentModel.DisplayName("WebUsername")]
        public string WebUsername {
            get { return _webUsername; }
            set { SetPropertyValue("WebUsername", ref _webUsername, value); }
        }

        /// <summary>
        /// Kept alongside WebPasswordHash; which of the two a login check reads is decided by code
        /// outside this class.
        /// </summary>
        [Size(50)]
        [System.ComponentModel.DisplayName("WebPassword")]
        public string WebPassword {
            get { return _webPassword; }
            set { SetPropertyValue("WebPassword", ref _webPassword, value); }
        }

        [System.ComponentModel.DisplayName("WebPasswordPersonalizzata")]
        public bool WebPasswordPersonalizzata {
            get { return _webPasswordPersonalizzata; }
            set { SetPropertyValue("WebPasswordPersonalizzata", ref _webPasswordPersonalizzata, value); }
        }

        [Size(500)]
        [System.ComponentModel.DisplayName("WebPasswordHash")]
        public string WebPasswordHash {
            get { return _webPasswordHash; }
            set { SetPropertyValue("WebPasswordHash", ref _webPasswordHash, value); }
        }

        [System.ComponentModel.DisplayName("WebEnabled")]
        public bool WebEnabled {
            get { return _webEnabled; }
            set { SetPropertyValue("WebEnabled", ref _webEnabled, value); }
        }

        [System.ComponentModel.DisplayName("DurcAttivaVerifica")]
        public bool DurcAttivaVerifica {
            get { return _durcAttivaVerifica; }
            set { SetPropertyValue("DurcAttivaVerifica", ref _durcAttivaVerifica, value); }
        }

        [System.ComponentModel.DisplayName("DurcDataScadenza")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime? DurcDataScadenza {
            get { return _durcDataScadenza; }
            set { SetPropertyValue("DurcDataScadenza", ref _durcDataScadenza, value); }
        }

        [Size(2)]
        [DisplayName("Nazione")]
        public string Nazione {
            get { return _nazione; }
            set { SetPropertyValue("Nazione", ref _nazione, value); }
        }

        [DisplayName("Tipologia")]
        public TipoFornitore? Tipologia {
            // A null stored value is read as TipoFornitore.Nessuno, so callers such as IsPortiere
            // never see null even though the type is nullable.
            get { return _tipologia ?? TipoFornitore.Nessuno; }
            set { SetPropertyValue(nameof(Tipologia), ref _tipologia, value); }
        }

        [DisplayName("RegimeFiscale")]
        public string RegimeFiscale
        {
            get { return _regimeFiscale; }
            set { SetPropertyValue(nameof(RegimeFiscale), ref _regimeFiscale, value); }
        }

        public string CodiceDestinatarioSDI
        {
            get { return _CodiceDestinatarioSDI; }
            set { SetPropertyValue(nameof(CodiceDestinatarioSDI), ref _CodiceDestinatarioSDI, value); }
        }

        [DisplayName("Percentuale INPS")]
        public int PercentualeINPS
        {
            get { return _percentualeINPS; }
            set { SetPropertyValue(nameof(PercentualeINPS), ref _percentualeINPS, value); }
        }

        [DisplayName("AppUser")]
        public string AppUser
        {
            get { return _Appuser; }
            set { SetPropertyValue(nameof(AppUser), ref _Appuser, value); }
        }

        /// <summary>
        /// Association collections are loaded lazily by GetCollection on first access; the
        /// association name must match the one declared on the other side.
        /// </summary>
        [Aggregated]
        [Association("Fornitore-ContattoFornitore"), DeleteOnRemove]
        public XPCollection<ContattoFornitore> Contatti {
            get { return GetCollection<ContattoFornitore>("Contatti"); }
        }

        /// <summary>
        /// Bank accounts of the supplier; ContoCorrentePredefinito picks the first one flagged
        /// Predefinito, and AccorpaFornitori merges them by IBAN.
        /// </summary>
        [Aggregated]
        [Association("Fornitore-ContoCorrenteFornitore"), DeleteOnRemove]
        public XPCollection<ContoCorrenteFornitore> ContiCorrenti {
            get { return GetCollection<ContoCorrenteFornitore>("ContiCorrenti"); }
        }

        /// <summary>
        /// Branches sorted by Descrizione; AccorpaFornitori also matches branches by this
        /// description.
        /// </summary>
        [Aggregated]
        [Association("Fornitore-SedeFornitore"), DeleteOnRemove]
        [SortCollection("Descrizione")]
        public XPCollection<SedeFornitore> Sedi {
            get { return GetCollection<SedeFornitore>(nameof(Sedi)); }
        }

        /// <summary>
        /// Lists and lookups show the Denominazione; a null name gives a null string here.
        /// </summary>
        public override string ToString() {
            return Denominazione;
        }

        /// <summary>
        /// XPO calls this only for newly created objects, not for objects loaded from the database,
        /// so these defaults never overwrite stored data.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            // Both addresses are created in the same session so that they are saved in the same
            // commit as the supplier.
            Indirizzo = new Indirizzo(Session);
            IndirizzoFiscale = new Indirizzo(Session);
            AliquotaIva = 22;
            Sesso = Sesso.Nessuno;
            PubblicazioneWeb = Web.PubblicazioneWeb.Completa;
        }

        [DisplayName("Sospeso")]
        public bool Sospeso {
            get { return _sospeso; }
            set { SetPropertyValue("Sospeso", ref _sospeso, value); }
        }

        [DisplayName("Convenzionato")]
        public bool Convenzionato {
            get { return _convenzionato; }
            set { SetPropertyValue("Convenzionato", ref _convenzionato, value); }
        }

        [Size(200)]
        [System.ComponentModel.DisplayName("ExStudio")]
        public string ExStudio {
            get { return _exStudio; }
            set { SetPropertyValue("ExStudio", ref _exStudio, value); }
        }

        [Association("CondizionePagamento-Fornitore")]
        [DisplayName("CondizionePagamento")]
        public CondizionePagamento CondizionePagamento {
            get { return _condizionePagamento; }
            set { SetPropertyValue(nameof(CondizionePagamento), ref _condizionePagamento, value); }
        }


        public bool CassaPrevidenziale {
            get { return _cassaPrevidenziale; }
            set { SetPropertyValue(nameof(CassaPrevidenziale), ref _cassaPrevidenziale, value); }
        }

        [DbType("decimal(10,2)")]
        [DisplayName("PercentualeCassa")]
        public decimal PercentualeCassa {
            get { return _percentualecassa; }
            set { SetPropertyValue(nameof(PercentualeCassa), ref _percentualecassa, value); }
        }

        public string TipoCassa {
            get { return _tipoCassa; }
            set { SetPropertyValue(nameof(TipoCassa), ref _tipoCassa, value); }
        }

        [Size(10)]
        [DisplayName("CampoInps")]
        public string CampoInps {
            get { return _campoInps; }
            set { SetPropertyValue(nameof(CampoInps), ref _campoInps, value); }
        }

        [DisplayName("DaCompletare")]
        public bool DaCompletare
        {
            get { return _daCompletare; }
            set { SetPropertyValue(nameof(DaCompletare), ref _daCompletare, value); }
        }

        [DisplayName(nameof(LimiteInterventiBloccante))]
        public bool? LimiteInterventiBloccante
        {
            get { return _limiteInterventiBloccante; }
            set { SetPropertyValue(nameof(LimiteInterventiBloccante), ref _limiteInterventiBloccante, value); }
        }

        [DisplayName(nameof(LimiteInterventiBloccante))]
        public int? LimiteInterventi
        {
            get { return _limiteInterventi; }
            set { SetPropertyValue(nameof(LimiteInterventi), ref _limiteInterventi, value); }
        }

        [DisplayName(nameof(LimiteInterventiBloccante))]
        public int? TempisticaAccettazioneInterventi
        {
            get { return _tempisticaAccettazioneInterventi; }
            set { SetPropertyValue(nameof(TempisticaAccettazioneInterventi), ref _tempisticaAccettazioneInterventi, value); }
        }

        [DisplayName(nameof(LastMyRaldaVikLogin))]
        public DateTime? LastMyRaldaVikLogin {
            get { return _lastMyRaldaVikLogin; }
            set { SetPropertyValue(nameof(LastMyRaldaVikLogin), ref _lastMyRaldaVikLogin, value); }
        }

        /// <summary>
        /// Nullable(false) makes the column NOT NULL; counts start at zero for new objects.
        /// </summary>
        [Nullable(false)]
        [DisplayName(nameof(MyRaldaVikLoginNumber))]
        public int MyRaldaVikLoginNumber {
            get { return _myRaldaVikLoginNumber; }
            set { SetPropertyValue(nameof(MyRaldaVikLoginNumber), ref _myRaldaVikLoginNumber, value); }
        }

        /// <summary>
        /// ColumnDefaultValue sets the database default of the column, which applies to rows that
        /// already exist when the column is added; new objects in code start from the field's false
        /// value unless set.
        /// </summary>
        [Nullable(false)]
        [ColumnDefaultValue(true)]
        [DisplayName(nameof(MyRaldaVikPushEnabled))]
        public bool MyRaldaVikPushEnabled
        {
            get { return _myRaldaVikPushEnabled; }
            set { SetPropertyValue(nameof(MyRaldaVikPushEnabled), ref _myRaldaVikPushEnabled, value); }
        }

        /// <summary>
        /// Column allows null with a database default of false, while the property itself is a
        /// plain bool.
        /// </summary>
        [Nullable(true)]
        [ColumnDefaultValue(false)]
        [DisplayName(nameof(FornitoreFittizio))]
        public bool FornitoreFittizio
        {
            get { return _fornitoreFittizio; }
            set { SetPropertyValue(nameof(FornitoreFittizio), ref _fornitoreFittizio, value); }
        }

        
        /// <summary>
        /// Non-null column; the display name reads as generating invoices with taxable amounts both
        /// with and without withholding.
        /// </summary>
        [Nullable(false)]
        [DisplayName("Genera fattura con imponibili con ritenuta e senza ritenuta")]
        public bool FatturaConsideraCampoRitenuta
        {
            get { return _FatturaConsideraCampoRitenuta; }
            set { SetPropertyValue(nameof(FatturaConsideraCampoRitenuta), ref _FatturaConsideraCampoRitenuta, value); }
        }



        /// <summary>
        /// Invoices tied to this supplier; OnDeleting refuses the delete while any exist, and
        /// AccorpaFornitori moves them to the target.
        /// </summary>
        [Association("Fornitore-Fattura")]
        public XPCollection<Fattura> Fatture {
            get { return GetCollection<Fattura>("Fatture"); }
        }

        [Association("Fornitore-SpesaManualeFornitore")]
        public XPCollection<SpesaManualeFornitore> SpeseManuali {
            get { return GetCollection<SpesaManualeFornitore>(nameof(SpeseManuali)); }
        }
        /// <summary>
        /// Not marked DeleteOnRemove; OnDeleting blocks deletion while any are attached.
        /// </summary>
        [Aggregated]
        [Association("Fornitore-DistintaBonifico"), DoNotClone]
        public XPCollection<DistintaBonifico> DistinteBonifici {
            get { return GetCollection<DistintaBonifico>("DistinteBonifici"); }
        }
        /// <summary>
        /// DoNotClone and DeleteOnRemove are project attributes applied to this collection;
        /// OnDeleting hands it to RimuoviRelazione before the base delete.
        /// </summary>
        [Aggregated]
        [Association("Fornitore-CertificazioneRitenute"), DeleteOnRemove, DoNotClone]
        public XPCollection<CertificazioneRitenute> Certificazioni {
            get { return GetCollection<CertificazioneRitenute>("Certificazioni"); }
        }

        [Aggregated]
        [Association("Fornitore-SettoreAttivitaFornitore"), DeleteOnRemove]
        public XPCollection<SettoreAttivitaFornitore> SettoriAttivita {
            get { return GetCollection<SettoreAttivitaFornitore>("SettoriAttivita"); }
        }

        [Aggregated]
        [Association("Fornitore-FornitoreCondominio"), DeleteOnRemove,DoNotClone]
        public XPCollection<FornitoreCondominio> CondominiAssociati {
            get { return GetCollection<FornitoreCondominio>(nameof(CondominiAssociati)); }
        }
        [Association("Fornitore-Documento")]
        public XPCollection<Documento> Documenti {
            get { return GetCollection<Documento>("Documenti"); }
        }

        /// <summary>
        /// Interventions where this supplier is the reporter, as opposed to InterventiAssegnati
        /// where it is the assignee; both block deletion in OnDeleting.
        /// </summary>
        [Association("Fornitore-Intervento-Segnalante"), DoNotClone]
        public XPCollection<Intervento> InterventiSegnalati {
            get { return GetCollection<Intervento>(nameof(InterventiSegnalati)); }
        }

        [Association("Fornitore-Intervento")]
        public XPCollection<Intervento> InterventiAssegnati {
            get { return GetCollection<Intervento>(nameof(InterventiAssegnati)); }
        }

        [Aggregated]
        [Association("Fornitore-StudioAmministratoriFornitore"), DeleteOnRemove, DoNotClone]
        public XPCollection<StudioAmministratoriFornitore> StudiAssociati {
            get { return GetCollection<StudioAmministratoriFornitore>(nameof(StudiAssociati)); }
        }

        /// <summary>
        /// Two associations point at PolizzaAssicurativa: one with the supplier as insurer, one as
        /// agency; AccorpaFornitori re-points both.
        /// </summary>
        [Association("Fornitore-PolizzaAssicurativa-Compagnia"), DoNotClone]
        public XPCollection<PolizzaAssicurativa> PolizzeCompagnia {
            get { return GetCollection<PolizzaAssicurativa>("PolizzeCompagnia"); }
        }
        [Association("Fornitore-PolizzaAssicurativa-Agenzia"), DoNotClone]
        public XPCollection<PolizzaAssicurativa> PolizzeAgenzia {
            get { return GetCollection<PolizzaAssicurativa>("PolizzeAgenzia"); }
        }

        [Association("Fornitore-PeritoSinistro"), DoNotClone]
        public XPCollection<PeritoSinistro> PeritoSinistro {
            get { return GetCollection<PeritoSinistro>(nameof(PeritoSinistro)); }
        }

        [Association("Fornitore-Pratica"), DoNotClone]
        public XPCollection<Pratica> Pratica {
            get { return GetCollection<Pratica>(nameof(Pratica)); }
        }

        [Association("Fornitore-Contratto"), DoNotClone]
        public XPCollection<Contratto> Contratto {
            get { return GetCollection<Contratto>(nameof(Contratto)); }
        }

        [Association("Fornitore-PianoRientroFornitore"), DoNotClone]
        public XPCollection<PianoRientroFornitore> PianiDiRientro {
            get { return GetCollection<PianoRientroFornitore>(nameof(PianiDiRientro)); }
        }

        [Association("Fornitore-ControparteCensitaPratica"), DoNotClone]
        public XPCollection<ControparteCensitaPratica> ContropartiPratiche {
            get { return GetCollection<ControparteCensitaPratica>(nameof(ContropartiPratiche)); }
        }

        [Aggregated]
        [Association("Fornitore-InterventoFornitori"), DeleteOnRemove]
        public XPCollection<InterventoFornitori> InterventoFornitori
        {
            get { return GetCollection<InterventoFornitori>(nameof(InterventoFornitori)); }
        }


        [Association("AssegnazioneIntervento-Fornitore")]
        public XPCollection<AssegnazioneIntervento> AssegnazioniInterventi {
            get { return GetCollection<AssegnazioneIntervento>(nameof(AssegnazioniInterventi)); }
        }

        [Association("Fornitore-InterventoSollecito")]
        public XPCollection<InterventoSollecito> InterventoSolleciti {
            get { return GetCollection<InterventoSollecito>(nameof(InterventoSolleciti)); }
        }

        [Association("Fornitore-ScadenzaManuale")]
        public XPCollection<ScadenzaManuale> ScadenzaManuale {
            get { return GetCollection<ScadenzaManuale>("ScadenzaManuale"); }
        }

        /// <summary>
        /// Email message addresses owned by this supplier; their back reference is
        /// FornitoreContatto.
        /// </summary>
        [Aggregated]
        [Association("FornitoreContatto-IndirizziEmail"), DeleteOnRemove]
        public XPCollection<Studi.IndirizzoEmail> IndirizziMessaggiEmail {
            get { return GetCollection<Studi.IndirizzoEmail>(nameof(IndirizziMessaggiEmail)); }
        }

        /// <summary>
        /// Detraction schedules where this supplier is the assignee; the back reference is
        /// CessionarioFornitore.
        /// </summary>
        [Aggregated]
        [Association("Fornitore-ProspettoDetrazioneImportiCir-Cessionario")]
        public XPCollection<DetrazioniCapitolo> ProspettiDetrazioniImportiCirComeCessionario {
            get { return GetCollection<DetrazioniCapitolo>(nameof(ProspettiDetrazioniImportiCirComeCessionario)); }
        }

        [Aggregated]
        [Association("FornitoreAutomatismo-AutomatismoSuddivisioneSpesa")]
        public XPCollection<AutomatismoSuddivisioneSpesa> AutomatismiSuddivisioneSpesa {
            get { return GetCollection<AutomatismoSuddivisioneSpesa>(nameof(AutomatismiSuddivisioneSpesa)); }
        }

        /// <summary>
        /// Runs before XPO deletes the object. Any linked invoice, bank transfer batch, manual
        /// expense, reported or assigned intervention throws ModelException and stops the delete,
        /// in that order, so the first matching check decides the message. Only after all checks
        /// pass are Documenti and Certificazioni handed to RimuoviRelazione and the base deletion
        /// continued.
        /// </summary>
        protected override void OnDeleting() {
            if (Fatture.Count > 0) {
                throw new ModelException(this, "Fornitore con fatture collegate");
            }
            if (DistinteBonifici.Count > 0) {
                throw new ModelException(this, "Fornitore con bonifici collegati");
            }
            if (SpeseManuali.Count > 0) {
                throw new ModelException(this, "Fornitore con spese manuali collegate");
            }
            if (InterventiSegnalati.Count > 0) {
                throw new ModelException(this, "Fornitore con interventi segnalati");
            }
            if (InterventiAssegnati.Count > 0) {
                throw new ModelException(this, "Fornitore con interventi assegnati");
            }
            // These two steps run only when no check above has thrown, so a refused delete leaves
            // documents and certificates untouched.
            RimuoviRelazione(Documenti);
            RimuoviRelazione(Certificazioni);
            base.OnDeleting();
        }

        /// <summary>
        /// Always a new empty list, so a supplier adds no extra recipients to a communication.
        /// </summary>
        public List<IDestinatarioComunicazione> DestinatariAggiuntivi {
            get { return new List<IDestinatarioComunicazione>(); }
        }

        /// <summary>
        /// Comma-separated titles of the linked activity sectors, sorted by title; links with no
        /// sector are skipped. For sectors titled B and A the result is "A, B".
        /// </summary>
        public string ElencoSettoriAttivita {
            get {
                // The Any check guards Aggregate, which throws on an empty sequence; with no
                // usable sector the result is an empty string.
                if (SettoriAttivita.Any(x=> x.SettoreAttivita != null)) {
                    return
                        SettoriAttivita
                        .Where(x => x.SettoreAttivita != null)
                        .OrderBy(x => x.SettoreAttivita.Titolo)
                        .Select(x=>x.SettoreAttivita.Titolo)
                        .Aggregate((cur,next)=>cur + ", " + next);
                }
                return "";
            }
        }

        /// <summary>
        /// Prefers the alternative name when it is non-empty; a null or empty
        /// DenominazioneAlternativa falls back to Denominazione.
        /// </summary>
        public string GetDescrizioneConsuntivo() {
            if (!string.IsNullOrEmpty(DenominazioneAlternativa)) {
                return DenominazioneAlternativa;
            }
            return Denominazione;
        }

        /// <summary>
        /// Explicit interface implementation that returns the same account as the typed
        /// ContoCorrentePredefinito property.
        /// </summary>
        ContoCorrente IContoCorrenteProvider.ContoCorrentePredefinito {
            get { return ContoCorrentePredefinito; }
        }
        public bool IsPortiere => Tipologia == TipoFornitore.Portiere;

        /// <summary>
        /// First account with Predefinito set, in collection order; null when none is flagged,
        /// which AccorpaFornitori then writes into moved bank transfers as is.
        /// </summary>
        public ContoCorrenteFornitore ContoCorrentePredefinito {
            get { return ContiCorrenti.FirstOrDefault(x => x.Predefinito); }
        }

        public string DescrizioneLookup {
            get { return Denominazione; }
        }

        /// <summary>
        /// Uses Indirizzo only when the flag is on and Indirizzo exists; with the flag on and
        /// Indirizzo null it still returns IndirizzoFiscale.
        /// </summary>
        public Indirizzo IndirizzoFiscaleCorrente {
            get {
                if (IndirizzoFiscaleUsaIndirizzoNormale && Indirizzo != null)
                {
                    return Indirizzo;
                }
                return IndirizzoFiscale;
            }
        }

        public Indirizzo IndirizzoPerCorrispondenza {
            get { return Indirizzo; }
        }

        /// <summary>
        /// Builds the name for an envelope: with Presso X and Denominazione Y the result is "Y c/o
        /// X"; an empty or null Presso gives just Denominazione.
        /// </summary>
        public string DenominazionePostale {
            get {
                if (String.IsNullOrEmpty(Presso)) {
                    return Denominazione;
                }
                return String.Format("{0} c/o {1}", Denominazione, Presso);
            }
        }

        public string DescrizioneDestinatario {
            get { return Denominazione; }
        }

        /// <summary>
        /// Plain email addresses only, taken from contacts marked for communications; PEC addresses
        /// are left to IndirizziPec.
        /// </summary>
        public string[] IndirizziEmail {
            get { return GetIndirizziEmail(new[] { TipoContatto.Email }).Select(x => x.Email).ToArray(); }
        }

        public string[] IndirizziPec {
            get { return GetIndirizziEmail(new[] { TipoContatto.EmailPec }).Select(x => x.Email).ToArray(); }
        }

        /// <summary>
        /// All contacts, including those not marked for communications.
        /// </summary>
        public List<IContatto> ElencoContatti {
            get { return Contatti.Cast<IContatto>().ToList(); }
        }

        /// <summary>
        /// Only contacts with UtilizzaPerComunicazioni set; most of the contact helpers below start
        /// from this list.
        /// </summary>
        public List<IContatto> ContattiPerComunicazioni {
            get {
                if (Contatti.Any(x => x.UtilizzaPerComunicazioni))
                {
                    return Contatti.Where(x => x.UtilizzaPerComunicazioni).Cast<IContatto>().ToList();
                }
                return new List<IContatto>();
            }
        }
        /// <summary>
        /// Contacts flagged for bank transfer notices with a non-blank reference; this does not
        /// require UtilizzaPerComunicazioni, so the set can differ from ContattiPerComunicazioni.
        /// </summary>
        public List<IContatto> ContattiPerBonifici {
            get {
                Func<ContattoFornitore, bool> selectFunction = c => c.ComunicazioneBonifico && !String.IsNullOrWhiteSpace(c.Riferimento);
                if (Contatti.Any(selectFunction)) {
                    return Contatti.Where(selectFunction).Cast<IContatto>().ToList();
                }
                return new List<IContatto>();
            }
        }

        /// <summary>
        /// Returns the reference of the first mobile contact among communication contacts, or null
        /// when there is none.
        /// </summary>
        public string GetMobilePhone() {
            var contatti = ContattiPerComunicazioni;
            if (contatti.Any(x => x.Tipologia == TipoContatto.Cellulare)) {
                return contatti.First(x => x.Tipologia == TipoContatto.Cellulare).Riferimento;
            }
            return null;
        }
        
        /// <summary>
        /// Email and PEC contacts for communications, each wrapped with its kind: a PEC contact
        /// becomes TipoIndirizzoEmail.Pec, any other becomes Normale.
        /// </summary>
        public List<Common.Enums.IndirizzoEmail> GetIndirizziEmail() {
            var contatti = ContattiPerComunicazioni;
            if (contatti.Any(x => x.Tipologia == TipoContatto.Email || x.Tipologia == TipoContatto.EmailPec)) {
                return
                    contatti.Where(x => x.Tipologia == TipoContatto.Email || x.Tipologia == TipoContatto.EmailPec)
                            .Select(x=>new Common.Enums.IndirizzoEmail(x.Riferimento,x.Tipologia == TipoContatto.EmailPec ? TipoIndirizzoEmail.Pec : TipoIndirizzoEmail.Normale))
                            .ToList();
            }
            return new List<Common.Enums.IndirizzoEmail>();
        }

        /// <summary>
        /// All mobile references among communication contacts, in collection order; an empty list
        /// when there are none.
        /// </summary>
        public List<string> GetMobilePhones() {
            var contatti = ContattiPerComunicazioni;
            if (contatti.Any(x => x.Tipologia == TipoContatto.Cellulare))
            {
                return
                    contatti.Where(x => x.Tipologia == TipoContatto.Cellulare)
                            .Select(x => x.Riferimento)
                            .ToList();
            }
            return new List<string>();
        }
        /// <summary>
        /// Plain email contacts from ContattiPerBonifici only; PEC contacts are not included here,
        /// and the address is built without a kind argument.
        /// </summary>
        public List<Common.Enums.IndirizzoEmail> GetIndirizziEmailBonifici() {
            var contatti = ContattiPerBonifici;
            if (contatti.Any(x => x.Tipologia == TipoContatto.Email)) {
                return
                    contatti.Where(x => x.Tipologia == TipoContatto.Email)
                            .Select(x => new Common.Enums.IndirizzoEmail(x.Riferimento))
                            .ToList();
            }
            return new List<Common.Enums.IndirizzoEmail>();
        }

        /// <summary>
        /// Fax references among communication contacts, or an empty list.
        /// </summary>
        public List<string> GetFaxList() {
            var contatti = ContattiPerComunicazioni;
            if (contatti.Any(x => x.Tipologia == TipoContatto.Fax)) {
                return
                    contatti.Where(x => x.Tipologia == TipoContatto.Fax)
                            .Select(x => x.Riferimento)
                            .ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// Same mapping as the parameterless overload but limited to the given contact types;
        /// IndirizziEmail and IndirizziPec call it with a single type each. Passing an empty
        /// sequence yields an empty list.
        /// </summary>
        public List<Common.Enums.IndirizzoEmail> GetIndirizziEmail(IEnumerable<TipoContatto> tipiEmail) {
            var contatti = ContattiPerComunicazioni;
            if (contatti.Any(x => tipiEmail.Contains(x.Tipologia))) {
                return
                    contatti.Where(x => tipiEmail.Contains(x.Tipologia))
                        .Select(x => 
                            new Common.Enums.IndirizzoEmail(x.Riferimento, x.Tipologia == TipoContatto.EmailPec ? TipoIndirizzoEmail.Pec : TipoIndirizzoEmail.Normale)
                            )
                                               .ToList();
            }
            return new List<Common.Enums.IndirizzoEmail>();
        }

        /// <summary>
        /// Unlike the methods above, reads every contact, not just those for communications. A null
        /// filter returns all contacts; otherwise only the listed types, and each result carries
        /// the UtilizzaPerComunicazioni flag.
        /// </summary>
        public List<ContattoGenerico> GetContatti(List<TipoContatto> tipiEmail = null) {
            var contatti = Contatti;
            if (tipiEmail == null || Contatti.Any(x=>tipiEmail.Contains(x.Tipologia))) {
                return
                    Contatti.Where(x => tipiEmail==null || tipiEmail.Contains(x.Tipologia))
                        .Select(x => new ContattoGenerico(x.Riferimento,x.Tipologia,x.UtilizzaPerComunicazioni))
                                               .ToList();
            }
            return new List<ContattoGenerico>();
        }

        /// <summary>
        /// Summarises the email kinds among communication contacts. For two Email contacts and one
        /// PEC the result is EmailEPec; one PEC and no Email gives Pec; no contact of either kind
        /// gives Nessuno.
        /// </summary>
        public StatoEmail StatoEmail {
            get {
                var contatti = ContattiPerComunicazioni;
                // Returns early when there are no communication contacts or none of them is an
                // email of either kind, so the counts below always see at least one.
                if (contatti.Count == 0 || contatti.Count(x => x.Tipologia == TipoContatto.Email || x.Tipologia == TipoContatto.EmailPec) == 0) {
                    return StatoEmail.Nessuno;
                }
                var numeroEmail = contatti.Count(x => x.Tipologia == TipoContatto.Email);
                var numeroPec = contatti.Count(x => x.Tipologia == TipoContatto.EmailPec);
                if (numeroEmail > 0 && numeroPec > 0) {
                    return StatoEmail.EmailEPec;
                }
                if (numeroPec > 0) {
                    return StatoEmail.Pec;
                }
                if (numeroEmail > 0) {
                    return StatoEmail.Email;
                }
                return StatoEmail.Nessuno;
            }
        }

        /// <summary>
        /// True when Note has any non-whitespace character.
        /// </summary>
        public bool NoteCompilate {
            get { return !string.IsNullOrWhiteSpace(Note); }
        }

        /// <summary>
        /// One line per contact, ordered by contact type, each as short type description, colon,
        /// reference, joined with the platform newline; empty string when there are no contacts,
        /// since Aggregate would throw on an empty sequence.
        /// </summary>
        public string ContattiGriglia {
            get {
                if (Contatti.Any()) {
                    return
                        Contatti.OrderBy(x=>x.Tipologia)
                                .Select(c => string.Format("{0}: {1}", c.Tipologia.GetDescrizioneBreve(),c.Riferimento))
                                .Aggregate((cur, next) => cur + Environment.NewLine + next);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Name followed by fiscal code in brackets; Trim only removes outer spaces, so an empty
        /// fiscal code still leaves "(CF. )" in the text.
        /// </summary>
        public string FornitoreConCF
        {
            get { return $"{Denominazione} (CF. {CodiceFiscale})".Trim(); }
        }

        /// <summary>
        /// Merges the given suppliers into this one. Every related row for all merged suppliers is
        /// first loaded with one query per type, then re-pointed supplier by supplier in memory;
        /// accounts, branches and sectors are copied rather than moved. Each merged supplier is
        /// deleted through the unit of work. Notices collected along the way stop the commit and
        /// are returned, leaving the changes pending in the unit of work for the caller; with no
        /// notices the changes are committed and an empty list is returned.
        /// </summary>
        public List<Segnalazione> AccorpaFornitori(List<Fornitore> fornitoriDaAccorpareList, UnitOfWork uow = null) {
            // Without an explicit unit of work the supplier's own session is used, which works
            // only when that session is a UnitOfWork.
            if (uow == null) {
                uow = Session as UnitOfWork;
            }
            var segnalazioni = new List<Segnalazione>();
            try {
                // Lazy sequence of the merged ids, reused by every query below; a merged list that
                // includes this supplier also pulls in this supplier's own rows, which are then
                // left alone because the loop skips that id.
                var fornitoriId = fornitoriDaAccorpareList.Select(x => x.Id);
                // Each query runs once for all merged suppliers and is materialised with ToList,
                // so the loop below filters these lists in memory instead of querying per
                // supplier.
                var fattureList = uow.Query<Fattura>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var bonificiList = uow.Query<DistintaBonifico>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var speseList = uow.Query<SpesaManualeFornitore>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var interventiList = uow.Query<Intervento>().Where(x => fornitoriId.Contains(x.Fornitore.Id) || (x.SegnalanteFornitore != null && fornitoriId.Contains(x.SegnalanteFornitore.Id) )).ToList();
                var documentiList = uow.Query<Documento>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var certificazioniList = uow.Query<CertificazioneRitenute>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var condominiList = uow.Query<FornitoreCondominio>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var contattiList = uow.Query<ContattoFornitore>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var studiList = uow.Query<StudioAmministratoriFornitore>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                // A policy with no CompagniaAssicurativa or Agenzia is dereferenced here without a
                // null check, and a legal case with no Legale here and in its loop below, unlike
                // most other links, which use ?.
                var polizzeList = uow.Query<PolizzaAssicurativa>().Where(x => fornitoriId.Contains(x.CompagniaAssicurativa.Id) || fornitoriId.Contains(x.Agenzia.Id)).ToList();
                var peritiSinistroList = uow.Query<PeritoSinistro>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var prraticaLegale = uow.Query<Pratica>().Where(x => fornitoriId.Contains(x.Legale.Id)).ToList();
                var contrattiList = uow.Query<Contratto>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var pianiRientroList = uow.Query<PianoRientroFornitore>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var controparetePraticheList = uow.Query<ControparteCensitaPratica>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var fornitoriInterventolist = uow.Query<InterventoFornitori>().Where(x => fornitoriId.Contains(x.Fornitori.Id)).ToList();
                var interventoAssegnazioneList = uow.Query<AssegnazioneIntervento>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var sollecitiList = uow.Query<InterventoSollecito>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var scadenzeManualiList = uow.Query<ScadenzaManuale>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var indirizziMessaggiList = uow.Query<Studi.IndirizzoEmail>().Where(x => fornitoriId.Contains(x.FornitoreContatto.Id)).ToList();
                var prospettoDetrazioneImportiCirList = uow.Query<DetrazioniCapitolo>().Where(x => fornitoriId.Contains(x.CessionarioFornitore.Id)).ToList();
                var fatturePassiveList = uow.Query<FatturaPassiva>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var scadenzaPagamentiPassivaList = uow.Query<Model.FattWeb.ScadenzaPagamentoPassiva>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var distinteBonificiList = uow.Query<Model.FattWeb.CHADistintaBonifico>().Where(x => fornitoriId.Contains(x.Fornitore.Id)).ToList();
                var automatismoSuddivisoneSpesaList = uow.Query<AutomatismoSuddivisioneSpesa>().Where(x => fornitoriId.Contains(x.FornitoreAutomatismo.Id)).ToList();
                // Order inside this loop matters: accounts are copied before branches so a new
                // branch can find its account by IBAN among this supplier's accounts, and branches
                // before invoices so an invoice's branch can be found by description on this
                // supplier.
                foreach (var fornitore in fornitoriDaAccorpareList) {
                    // The target itself may appear in the list; it is skipped so it is never
                    // re-pointed to itself or deleted.
                    if (Id !=fornitore.Id) {
                        fornitore.KeepCollectionOnDeleting();
                        // Moved bank transfers take this supplier's default account, which may be
                        // null when no account is flagged as default.
                        foreach (var b in bonificiList.Where(b=> b.Fornitore?.Id ==fornitore.Id).ToList()) {
                            b.Fornitore = this;
                            b.ContoCorrente = ContoCorrentePredefinito; 
                    }
                        // With DeleteObjectOnRemove on, each account removed from the merged
                        // supplier's collection in the loop below is also deleted, not just
                        // detached.
                        fornitore.ContiCorrenti.DeleteObjectOnRemove = true;
                        foreach (var cco in fornitore.ContiCorrenti) {
                            // An account is copied only when no account of this supplier has the
                            // same IBAN; the copy is a new object, so the original can be deleted
                            // afterwards.
                            if (ContiCorrenti.All(x=>x.Iban!=cco.Iban)) {
                                var cc = new ContoCorrenteFornitore(uow);
                                cc.IntestazioneAlternativa = cco.IntestazioneAlternativa;
                                cc.Istituto = cco.Istituto;
                                cc.Filiale = cco.Filiale;
                                cc.Paese = cco.Paese;
                                cc.CinNumerico = cco.CinNumerico;
                                cc.Cin = cco.Cin;
                                cc.Abi = cco.Abi;
                                cc.Cab = cco.Cab;
                                cc.NumeroConto = cco.NumeroConto;
                                cc.CodiceSia = cco.CodiceSia;
                                cc.IbanEstero = cco.IbanEstero;
                                cc.Fornitore = this;
                                ContiCorrenti.Add(cc);
                            }
                            else if(ContiCorrenti.FirstOrDefault(cc => cc.Iban == cco.Iban) == null)
                            {
                                segnalazioni.Add(new Segnalazione(LivelloSegnalazione.Warning,"Conto corrente","Il conto corrente con iban "+cco.Iban+" del fornitore "+fornitore.Denominazione+" crea una situazione anomala." ));
                            }
                        }
                        // Removes from index 0 until empty, because removing while enumerating the
                        // collection with foreach would fail.
                        while (fornitore.ContiCorrenti.Any()) {
                            fornitore.ContiCorrenti.Remove(fornitore.ContiCorrenti[0]);
                        }
                        // Branches are deleted on removal like accounts, but here they are copied
                        // into new objects rather than moved.
                        fornitore.Sedi.DeleteObjectOnRemove = true;
                        foreach (var so in fornitore.Sedi)
                        {
                            // Branches are matched by description: a new description is copied,
                            // while a description already on this supplier only adds an
                            // informational notice, which on its own is enough to prevent the
                            // commit at the end.
                            if (Sedi.All(x => x.Descrizione != so.Descrizione))
                            {
                                var so1 = new SedeFornitore(uow);
                                so1.Fornitore = this;
                                so1.Descrizione = so.Descrizione;
                                if (so.ContoCorrente != null)
                                {
                                    // Looks up the copied branch's account by IBAN among this
                                    // supplier's accounts, which already include the copies made
                                    // above; no match leaves the account null.
                                    so1.ContoCorrente = ContiCorrenti.FirstOrDefault(cc => cc.Iban == so.ContoCorrente.Iban);
                                }
                                Sedi.Add(so1);
                            }
                            else
                            {
                                segnalazioni.Add(new Segnalazione(LivelloSegnalazione.Informazione, "Sede", "Sede con descrizione " + so.Descrizione + " del fornitore " + fornitore.Denominazione + " è già presente sul fornitore " + Denominazione + " di destinazione."));
                            }
                        }
                        // Each invoice is re-pointed and its branch replaced by this supplier's
                        // branch with the same description; if none matches, the branch becomes
                        // null.
                        foreach (var f in fattureList.Where(f=>f.Fornitore.Id ==fornitore.Id).ToList()) {
                            f.Fornitore = this;
                            if (f.SedeFornitore != null) {
                                f.SedeFornitore = Sedi.FirstOrDefault(x => x.Descrizione == f.SedeFornitore.Descrizione);
                            }
                    }
                        foreach (var s in speseList.Where(s => s.Fornitore?.Id == fornitore.Id).ToList()) {
                            s.Fornitore = this;
                        }
                        // The same intervention list is walked twice because a row can reference
                        // the merged supplier as assignee, as reporter, or both.
                        foreach (var s in interventiList.Where(s => s.Fornitore?.Id == fornitore.Id).ToList()) {
                            s.Fornitore = this;
                        }
                        foreach (var s in interventiList.Where(s => s.SegnalanteFornitore?.Id == fornitore.Id).ToList()) {
                            s.SegnalanteFornitore = this;
                        }
                        foreach (var d in documentiList.Where(d => d.Fornitore?.Id == fornitore.Id).ToList()) {
                            d.Fornitore = this;
                        }
                        foreach (var c in certificazioniList.Where(c => c.Fornitore?.Id == fornitore.Id).ToList()) {
                            c.Fornitore = this;
                        }
                        foreach (var c in condominiList.Where(c => c.Fornitore?.Id == fornitore.Id).ToList()) {
                            c.Fornitore = this;
                        }
                        // Sectors are copied only when this supplier has no link to the same
                        // sector id; links with no sector are skipped.
                        fornitore.SettoriAttivita.DeleteObjectOnRemove = true;
                        foreach (var sa in fornitore.SettoriAttivita.Where(x => x.SettoreAttivita != null))
                        {
                            if (SettoriAttivita.All(x => x.SettoreAttivita == null || x.SettoreAttivita.Id != sa.SettoreAttivita.Id))
                            {
                                var sa1 = new SettoreAttivitaFornitore(uow);
                                sa1.Fornitore = this;
                                sa1.SettoreAttivita = sa.SettoreAttivita;
                                SettoriAttivita.Add(sa1);
                            }
                        }
                        foreach (var x in contattiList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in studiList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in polizzeList.Where(x => x.CompagniaAssicurativa?.Id == fornitore.Id).ToList()) {
                            x.CompagniaAssicurativa = this;
                        }
                        foreach (var x in polizzeList.Where(x => x.Agenzia?.Id == fornitore.Id).ToList()) {
                            x.Agenzia = this;
                        }
                        foreach (var x in peritiSinistroList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
    }
                        foreach (var x in prraticaLegale.Where(x => x.Legale.Id == fornitore.Id).ToList()) {
                            x.Legale = this;
                        }
                        foreach (var x in contrattiList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in pianiRientroList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in controparetePraticheList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in fornitoriInterventolist.Where(x => x.Fornitori?.Id == fornitore.Id).ToList()) {
                            x.Fornitori = this;
                        }
                        foreach (var x in interventoAssegnazioneList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in sollecitiList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in scadenzeManualiList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in indirizziMessaggiList.Where(x => x.FornitoreContatto.Id == fornitore.Id).ToList()) {
                            x.FornitoreContatto = this;
                        }
                        foreach (var x in prospettoDetrazioneImportiCirList.Where(x => x.CessionarioFornitore.Id == fornitore.Id).ToList()) {
                            x.CessionarioFornitore = this;
                        }
                        foreach (var x in fatturePassiveList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in scadenzaPagamentiPassivaList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in distinteBonificiList.Where(x => x.Fornitore?.Id == fornitore.Id).ToList()) {
                            x.Fornitore = this;
                        }
                        foreach (var x in automatismoSuddivisoneSpesaList.Where(x => x.FornitoreAutomatismo?.Id == fornitore.Id).ToList()) {
                            x.FornitoreAutomatismo = this;
                        }
                        // Deleting runs OnDeleting for the merged supplier, which throws if
                        // invoices, transfers, expenses or interventions still point at it in that
                        // check, so the re-pointing above has to come first.
                        uow.Delete(fornitore);
                    }
        }
                // Any notice, warning or informational, returns here before CommitChanges, leaving
                // every change so far uncommitted in the unit of work.
                if (segnalazioni.Any()) {
                    return segnalazioni;
                }
                uow.CommitChanges();
            }
            catch (Exception e) {
                throw e;
            }
            return segnalazioni;
        }

        /// <summary>
        /// Latest invoice date for this supplier, queried on first read and then served from
        /// StatValues for the life of this object.
        /// </summary>
        public DateTime? StatUltimaDataFattura {
            get {
                if (!StatValues.ContainsKey(STAT_ULTIMA_DATA_FATTURA)) {
                    var xpQueryFatture = new XPQuery<Fattura>(Session);
                    var maxord = xpQueryFatture.Where(f => f.Fornitore.Id == Id).Select(f => f.DataFattura).MaxOrDefault();
                    StatValues.Add(STAT_ULTIMA_DATA_FATTURA, maxord);
                }

                return (DateTime?)StatValues[STAT_ULTIMA_DATA_FATTURA];
            }
        }

        /// <summary>
        /// Latest date among this supplier's manual expenses, read from their DataFattura field and
        /// cached the same way.
        /// </summary>
        public DateTime? StatUltimaDataSpesa
        {
            get {
                if (!StatValues.ContainsKey(STAT_ULTIMA_DATA_SPESA))
                {
                    var xpQueryFatture = new XPQuery<SpesaManualeFornitore>(this.Session);
                    var maxord = xpQueryFatture.Where(f => f.Fornitore.Id == Id).Select(f => f.DataFattura).MaxOrDefault();
                    StatValues.Add(STAT_ULTIMA_DATA_SPESA, maxord);
                }

                return (DateTime?)StatValues[STAT_ULTIMA_DATA_SPESA];
            }
        }

        /// <summary>
        /// Latest payment date reached through payment, due date and invoice to this supplier;
        /// cached on first read like the other statistics.
        /// </summary>
        public DateTime? StatUltimaDataPagamento {
            get {
                if (!StatValues.ContainsKey(STAT_ULTIMA_DATA_PAGAMENTO))
                {
                    var xpQueryFatture = new XPQuery<Pagamenti.PagamentoScadenzaFattura>(this.Session);
                    var maxord = xpQueryFatture.Where(f => f.Scadenza.Fattura.Fornitore.Id == Id).Select(f => f.Pagamento.DataPagamento).MaxOrDefault();
                    StatValues.Add(STAT_ULTIMA_DATA_PAGAMENTO, maxord);
                }

                return (DateTime?)StatValues[STAT_ULTIMA_DATA_PAGAMENTO];
            }
        }
    }
}
