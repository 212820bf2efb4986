/*
 * Holds a condominium as a DevExpress XPO entity: its own settings, its links to a studio and an
 * administrator, and many child collections. Several values fall back to the linked studio when
 * the condominium's own field is empty, such as the CBI character mode, the bank ABI, CAB and SIA
 * codes and the F24 sender code. Helper methods find special funds in the Fondi collection, and
 * some create them, looking at existing funds first so repeated calls do not duplicate them.
 * Deletion is refused while certain child collections still hold items. On first save IntId
 * becomes the next number after the highest one known. Reminder settings come from the one
 * configuration kept, combined with the studio's own configuration.
 */
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;

using TormeRa.Model.Anagrafiche;
using TormeRa.Model.AgenziaEntrate.AC;
using TormeRa.Model.AgenziaEntrate.M770;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Documenti;
using TormeRa.Model.DetrazioniFiscali;
using TormeRa.Model.Fatture;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Avvisi;
using TormeRa.Model.Modelli;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Mav;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Postalizzazioni;
using TormeRa.Model.Scadenzario.Scadenze;
using TormeRa.Model.Studi;
using TormeRa.Model.Web;
using TormeRa.Common.Interfaces;
using TormeRa.Model.CertificazioniBeniImmobili;
using TormeRa.Model.Spese;
using TormeRa.Model.TD896;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Scadenzario;
using TormeRa.Model.AgenziaEntrate.CU;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Model.Gestioni.InteressiPassivi;
using TormeRa.Model.Gestioni.Rate.Dilazione;
using TormeRa.Model.Pagamenti.Bonifici;
using TormeRa.Model.Pagamenti.F24;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Condomini.Sinistri;
using FluentValidation.Attributes;
using TormeRa.Common.Utils;
using TormeRa.Model.Condomini.Pratiche;
using TormeRa.Model.Web.Abilitazioni;
using TormeRa.Model.Logs;

namespace TormeRa.Model.Condomini
{
    /// <summary>
    /// The FluentValidation attribute attaches CondominioValidator to this entity, so validation
    /// code looks up that class for it.
    /// </summary>
    [Validator(typeof(CondominioValidator))]
    public class Condominio : ConvertedEntity<Guid>, ILookupItem
    {
        /// <summary>
        /// Column lengths used by the Size attributes below, kept as public constants so any code
        /// that checks lengths can read the same limits. Note is -1, which XPO's Size attribute
        /// treats as unlimited length.
        /// </summary>
        public sealed class FieldSizes
        {
            public const int Denominazione = 250;
            public const int Dicitura = 50;
            public const int CodiceFiscale = 16;
            public const int CodiceSia = 5;
            public const int HomeBankingAbi = 5;
            public const int HomeBankingCab = 5;
            public const int Incaricato = 250;
            public const int Note = -1;
        }

        private bool _webEnabled;
        [DisplayName("WebEnabled")]
        public bool WebEnabled { get => _webEnabled; set => SetPropertyValue(nameof(WebEnabled), ref _webEnabled, value); }

        /// <summary>
        /// Marked Aggregated in XPO terms, so these profiles are treated as parts of the
        /// condominium and are deleted with it.
        /// </summary>
        [Aggregated, Association("Condominio-ProfiloAbilitazioneSoggetto")]
        public XPCollection<ProfiloAbilitazioneSoggetto> SoggettiAssociati
        {
            get => GetCollection<ProfiloAbilitazioneSoggetto>(nameof(SoggettiAssociati));
        }

        /// <summary>
        /// Refuses deletion with a ModelException that names the first non-empty blocking
        /// collection. The fourteen collections are checked in this order, and reading Count loads
        /// each one from the session. Deletion continues only when every one of them is empty.
        /// </summary>
        protected override void OnDeleting()
        {
            if (Gestioni.Count > 0) throw new ModelException(this, "Condominio con gestioni collegate");
            if (Solleciti.Count > 0) throw new ModelException(this, "Condominio con solleciti collegati");
            if (GruppiAvvisi.Count > 0) throw new ModelException(this, "Condominio con avvisi pagamento collegati");
            if (Fatture.Count > 0) throw new ModelException(this, "Condominio con fatture collegate");
            if (Pagamenti.Count > 0) throw new ModelException(this, "Condominio con pagamenti collegati");
            if (InviiMav.Count > 0) throw new ModelException(this, "Condominio con invii mav collegati");
            if (Movimenti.Count > 0) throw new ModelException(this, "Condominio con movimenti collegati");
            if (GruppiMovimenti.Count > 0) throw new ModelException(this, "Condominio con gruppi movimenti collegati");
            if (CategorieDocumenti.Count > 0) throw new ModelException(this, "Condominio con categorie documenti collegate");
            if (ModelliAc.Count > 0) throw new ModelException(this, "Condominio con modelli AC collegati");
            if (ModelliF24.Count > 0) throw new ModelException(this, "Condominio con modelli F24 collegati");
            if (Bonifici.Count > 0) throw new ModelException(this, "Condominio con bonifici collegati");
            if (PraticheDetrazioneFiscale.Count > 0) throw new ModelException(this, "Condominio con pratiche detrazioni fiscali collegate");
            if (Interventi.Count > 0) throw new ModelException(this, "Condominio con interventi collegati");

            // These calls come after all the checks and before base.OnDeleting, so a refused
            // delete leaves these three relations untouched.
            RimuoviRelazione(ContiCorrenti);
            RimuoviRelazione(Certificazioni);
            RimuoviRelazione(CertificazioniBeniImmboli);

            base.OnDeleting();
        }

        /// <summary>
        /// Returns Descrizione, which is just Denominazione, so a condominium without a name yet
        /// gives null here.
        /// </summary>
        public override string ToString()
        {
            return Descrizione;
        }

        /// <summary>
        /// The condominium's own nullable setting wins. When it is null the linked Studio's setting
        /// is used, so Studio must be set in that case.
        /// </summary>
        public ModalitaCaratteriCBI GetModalitaCaratteriCbi()
        {
            return ModalitaCaratteriCbi ?? Studio.ModalitaCaratteriCbi;
        }

        /// <summary>
        /// The parameterless constructor uses XPO's default session. Code working with a specific
        /// Session or UnitOfWork uses the second constructor.
        /// </summary>
        public Condominio() { }
        public Condominio(Session session) : base(session) { }

        private int _codice;
        [DisplayName("Codice")]
        public int Codice { get => _codice; set => SetPropertyValue(nameof(Codice), ref _codice, value); }

        private string _denominazione;
        [Size(FieldSizes.Denominazione)]
        [DisplayName("Denominazione")]
        public string Denominazione { get => _denominazione; set => SetPropertyValue(nameof(Denominazione), ref _denominazione, value); }

        private bool _contrattoattivo;
        public bool ContrattoAttivo { get => _contrattoattivo; set => SetPropertyValue(nameof(ContrattoAttivo), ref _contrattoattivo, value); }

        /// <summary>
        /// Turns MeseChiusura into the first day of that month in the fixed year 2000, so only the
        /// month carries meaning. For example MeseChiusura 6 gives the first of month 6 of year
        /// 2000. A value of 0, 13 or a negative number gives null instead of throwing from the
        /// DateTime constructor.
        /// </summary>
        public DateTime? MeseChiusuraData 
        { 
            get 
            {
                if (MeseChiusura >= 1 && MeseChiusura <= 12)
                {
                    return new DateTime(2000, MeseChiusura, 1);
                }
                else
                {
                    return null;
                }
            }
        }

        private string _dicitura;
        [Size(FieldSizes.Dicitura)]
        [DisplayName("Dicitura")]
        public string Dicitura { get => _dicitura; set => SetPropertyValue(nameof(Dicitura), ref _dicitura, value); }

        /// <summary>
        /// Trim removes the leading space left when Dicitura is null or empty. With the default
        /// Dicitura set in AfterConstruction, the result is that word, a space, then the name.
        /// </summary>
        public string DescrizioneEstesa
        {
            get { return string.Format("{0} {1}", Dicitura, Denominazione).Trim(); }
        }

        /// <summary>
        /// Trim only affects the start here, because the text always ends with ')'. An unset
        /// CodiceFiscale leaves "(CF. )" at the end.
        /// </summary>
        public string DescrizioneConCF
        {
            get { return string.Format("{0} (CF. {1})", Denominazione, CodiceFiscale).Trim(); }
        }

        /// <summary>
        /// Same value as DescrizioneLookup and ToString: all three follow Denominazione.
        /// </summary>
        public string Descrizione
        {
            get { return Denominazione; }
        }

        private string _codiceFiscale;
        [Size(FieldSizes.CodiceFiscale)]
        [DisplayName("Codice Fiscale")]
        public string CodiceFiscale { get => _codiceFiscale; set => SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }

        private StudioAmministratori _studio;
        [Association("StudioAmministratori-Condominio")]
        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get => _studio;
            set
            {
                // The change is detected before SetPropertyValue runs, because afterwards _studio
                // already equals value and the comparison would always be false.
                bool ricalcolaAmministratore = value != _studio;

                SetPropertyValue(nameof(Studio), ref _studio, value);

                // Amministratore is cleared only when the studio really changes, so assigning the
                // same studio again keeps the administrator. The IsLoading guard stops the stored
                // administrator from being wiped while XPO fills properties from the database.
                if (!IsLoading && ricalcolaAmministratore)
                {
                    Amministratore = null;
                }
            }
        }

        /// <summary>
        /// Cleared by the Studio setter whenever the studio changes outside loading.
        /// </summary>
        private Amministratore _amministratore;
        [DisplayName("Amministratore")]
        public Amministratore Amministratore { get => _amministratore; set => SetPropertyValue(nameof(Amministratore), ref _amministratore, value); }

        public string StampeDescrizioneOggetto
        {
            get
            {
                // Builds a template that FormatWith fills from this object. The Localita part is
                // added when Comune is blank, or when it differs from Localita under a
                // case-sensitive culture comparison. If Comune and Localita hold the same town,
                // the town appears once at the end. A different Localita adds " - " and the
                // Localita before the Comune. Indirizzo must be non-null, since its Comune is read
                // directly.
                string formatPattern = "{Dicitura} {Denominazione} {Indirizzo!.Via}, {Indirizzo!.Civico}";

                if (string.IsNullOrWhiteSpace(Indirizzo.Comune) || string.Compare(Indirizzo.Comune, Indirizzo.Localita) != 0)
                {
                    formatPattern += " - {Indirizzo!.Localita}";
                }

                formatPattern += " {Indirizzo!.Comune}";

                return formatPattern.FormatWith(this);
            }
        }

        private bool _esoneroritenuta;
        public bool EsoneroRitenuta { get => _esoneroritenuta; set => SetPropertyValue(nameof(EsoneroRitenuta), ref _esoneroritenuta, value); }

        private Indirizzo _indirizzo;
        [Aggregated]
        [DisplayName("Indirizzo")]
        public Indirizzo Indirizzo { get => _indirizzo; set => SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value); }

        /// <summary>
        /// New condominiums start with the country code IT. The column holds two characters.
        /// </summary>
        private string _nazione = "IT";
        [Size(2)]
        [DisplayName("Nazione")]
        public string Nazione { get => _nazione; set => SetPropertyValue(nameof(Nazione), ref _nazione, value); }

        private bool _indirizzoFiscaleUsaDatiAmministratore;
        [DisplayName("IndirizzoFiscaleUsaDatiAmministratore")]
        public bool IndirizzoFiscaleUsaDatiAmministratore
        {
            get => _indirizzoFiscaleUsaDatiAmministratore;
            set
            {
                SetPropertyValue(nameof(IndirizzoFiscaleUsaDatiAmministratore), ref _indirizzoFiscaleUsaDatiAmministratore, value);
                // Setting either fiscal-address flag to true clears the other one; setting a flag
                // to false leaves the other alone. The nested setter receives false, so it does
                // not trigger a change back. IsLoading stops this clearing while XPO loads both
                // stored values.
                if (!IsLoading && value)
                {
                    IndirizzoFiscaleUsaIndirizzoNormale = false;
                }
            }
        }

        private bool _indirizzoFiscaleUsaIndirizzoNormale;
        [DisplayName("IndirizzoFiscaleUsaIndirizzoNormale")]
        public bool IndirizzoFiscaleUsaIndirizzoNormale
        {
            get => _indirizzoFiscaleUsaIndirizzoNormale;
            set
            {
                SetPropertyValue(nameof(IndirizzoFiscaleUsaIndirizzoNormale), ref _indirizzoFiscaleUsaIndirizzoNormale, value);
                // Mirrors the rule in IndirizzoFiscaleUsaDatiAmministratore. Both setters need the
                // same guard, or user edits could leave the pair both true.
                if (!IsLoading && value)
                {
                    IndirizzoFiscaleUsaDatiAmministratore = false;
                }
            }
        }

        private Indirizzo _indirizzoFiscale;
        [Aggregated]
        [DisplayName("IndirizzoFiscale")]
        public Indirizzo IndirizzoFiscale { get => _indirizzoFiscale; set => SetPropertyValue(nameof(IndirizzoFiscale), ref _indirizzoFiscale, value); }

        /// <summary>
        /// Picks the fiscal address in priority order. First comes the normal Indirizzo, when that
        /// flag is set and the address exists. Next comes the fiscal address of the administrator's
        /// studio (Amministratore.Studio, not this.Studio), when that flag is set and both exist.
        /// Otherwise the condominium's own IndirizzoFiscale is used. A flag whose source is missing
        /// falls through to IndirizzoFiscale.
        /// </summary>
        public Indirizzo IndirizzoFiscaleCorrente
        {
            get
            {
                if (IndirizzoFiscaleUsaIndirizzoNormale && Indirizzo != null) return Indirizzo;
                if (IndirizzoFiscaleUsaDatiAmministratore && (Amministratore != null) && (Amministratore.Studio.IndirizzoFiscale != null)) return Amministratore.Studio.IndirizzoFiscale;
                else return IndirizzoFiscale;
            }
        }

        private string _codiceSia;
        [Size(FieldSizes.CodiceSia)]
        [DisplayName("Codice SIA")]
        public string CodiceSia { get => _codiceSia; set => SetPropertyValue(nameof(CodiceSia), ref _codiceSia, value); }

        private string _codiceCUC;
        [Size(8)]
        public string CodiceCUC { get => _codiceCUC; set => SetPropertyValue(nameof(CodiceCUC), ref _codiceCUC, value); }

        private decimal _tassoInteresseMora;
        [DisplayName("Tasso Interesse Mora")]
        public decimal TassoInteresseMora { get => _tassoInteresseMora; set => SetPropertyValue(nameof(TassoInteresseMora), ref _tassoInteresseMora, value); }

        private int _giorniInteresseMora;
        [DisplayName("Giorni Interesse Mora")]
        public int GiorniInteresseMora { get => _giorniInteresseMora; set => SetPropertyValue(nameof(GiorniInteresseMora), ref _giorniInteresseMora, value); }

        /// <summary>
        /// Marked Delayed, so XPO loads this unlimited text only when the property is first read,
        /// not with the rest of the row.
        /// </summary>
        [Delayed]
        [Size(FieldSizes.Note)]
        [DisplayName("Note")]
        public string Note { get => GetDelayedPropertyValue<string>(nameof(Note)); set => SetDelayedPropertyValue(nameof(Note), value); }

        private TipoCondominio _tipoCondominio;
        [DisplayName("Tipo Condominio")]
        public TipoCondominio TipoCondominio { get => _tipoCondominio; set => SetPropertyValue(nameof(TipoCondominio), ref _tipoCondominio, value); }

        private string _informativaPrivacy;
        [DisplayName("Informativa Privacy")]
        public string InformativaPrivacy { get => _informativaPrivacy; set => SetPropertyValue(nameof(InformativaPrivacy), ref _informativaPrivacy, value); }

        private ModalitaPagamento? _modalitaPagamentoPredefinita;
        [DisplayName("Modalita Pagamento Predefinita")]
        public ModalitaPagamento? ModalitaPagamentoPredefinita { get => _modalitaPagamentoPredefinita; set => SetPropertyValue(nameof(ModalitaPagamentoPredefinita), ref _modalitaPagamentoPredefinita, value); }

        private int _unitaFatturabili;
        [DisplayName("UnitaFatturabili")]
        public int UnitaFatturabili { get => _unitaFatturabili; set => SetPropertyValue(nameof(UnitaFatturabili), ref _unitaFatturabili, value); }

        /// <summary>
        /// Read together with DataDisattivazione in GetUnitaAttiveAl. A deactivated condominium
        /// stops counting only after its deactivation date; without a date its units are still
        /// counted.
        /// </summary>
        private bool _disattivato;
        [DisplayName("Disattivato")]
        public bool Disattivato { get => _disattivato; set => SetPropertyValue(nameof(Disattivato), ref _disattivato, value); }

        private DateTime? _dataDisattivazione;
        [System.ComponentModel.DisplayName("DataDisattivazione")]
        public DateTime? DataDisattivazione { get => _dataDisattivazione; set => SetPropertyValue(nameof(DataDisattivazione), ref _dataDisattivazione, value); }

        private int _toolsId;
        [DisplayName("Tools Id")]
        public int ToolsId { get => _toolsId; set => SetPropertyValue(nameof(ToolsId), ref _toolsId, value); }

        private int _raldaVikId;
        [DisplayName("RaldaVik Id")]
        public int RaldaVikId { get => _raldaVikId; set => SetPropertyValue(nameof(RaldaVikId), ref _raldaVikId, value); }

        private string _homeBankingAbi;
        [Size(FieldSizes.HomeBankingAbi)]
        [DisplayName("HomeBankingAbi")]
        public string HomeBankingAbi { get => _homeBankingAbi; set => SetPropertyValue(nameof(HomeBankingAbi), ref _homeBankingAbi, value); }

        private string _homeBankingCab;
        [Size(FieldSizes.HomeBankingCab)]
        [DisplayName("HomeBankingCab")]
        public string HomeBankingCab { get => _homeBankingCab; set => SetPropertyValue(nameof(HomeBankingCab), ref _homeBankingCab, value); }

        private bool _homeBankingInviaF24ComeCondominio;
        [DisplayName("HomeBankingInviaF24ComeCondominio")]
        public bool HomeBankingInviaF24ComeCondominio { get => _homeBankingInviaF24ComeCondominio; set => SetPropertyValue(nameof(HomeBankingInviaF24ComeCondominio), ref _homeBankingInviaF24ComeCondominio, value); }

        [System.ComponentModel.DisplayName("TitolarePagamentoF24")]
        public TitolarePagamentoF24 TitolarePagamentoF24 { get => _titolarePagamentoF24; set => SetPropertyValue(nameof(TitolarePagamentoF24), ref _titolarePagamentoF24, value); }

        private TitolarePagamentoF24 _titolarePagamentoF24;
        private string _incaricato;
        [Size(FieldSizes.Incaricato)]
        [System.ComponentModel.DisplayName("Incaricato")]
        public string Incaricato { get => _incaricato; set => SetPropertyValue(nameof(Incaricato), ref _incaricato, value); }

        /// <summary>
        /// Expected as 1 to 12. MeseChiusuraData returns null for any other value.
        /// </summary>
        private int _meseChiusura;
        [System.ComponentModel.DisplayName("MeseChiusura")]
        public int MeseChiusura { get => _meseChiusura; set => SetPropertyValue(nameof(MeseChiusura), ref _meseChiusura, value); }

        private DateTime? _dataNominaAmministratore;
        [DisplayName("Data nomina amministratore")]
        public DateTime? DataNominaAmministratore { get => _dataNominaAmministratore; set => SetPropertyValue(nameof(DataNominaAmministratore), ref _dataNominaAmministratore, value); }

        /// <summary>
        /// Null means the studio's value is used, through GetModalitaCaratteriCbi.
        /// </summary>
        [System.ComponentModel.DisplayName("ModalitaCaratteriCbi")]
        public ModalitaCaratteriCBI? ModalitaCaratteriCbi { get => _modalitaCaratteriCbi; set => SetPropertyValue(nameof(ModalitaCaratteriCbi), ref _modalitaCaratteriCbi, value); }
        private ModalitaCaratteriCBI? _modalitaCaratteriCbi;

        /// <summary>
        /// Chooses which bank code collection ContoCorrenteMAV searches. Null, or a value other
        /// than Sondrio and Intesa, makes it use the default account.
        /// </summary>
        [System.ComponentModel.DisplayName("InvioPredefinitoMAV")]
        public TipoInvioPredefinitoMAV? InvioPredefinitoMAV { get => _invioPredefinitoMAV; set => SetPropertyValue(nameof(InvioPredefinitoMAV), ref _invioPredefinitoMAV, value); }
        private TipoInvioPredefinitoMAV? _invioPredefinitoMAV;

        private string _codiceComune;
        [Size(5)]
        [DisplayName("CodiceComune")]
        public string CodiceComune { get => _codiceComune; set => SetPropertyValue(nameof(CodiceComune), ref _codiceComune, value); }

        private string _tipoCatasto;
        [Size(1)]
        [DisplayName("TipoCatasto")]
        public string TipoCatasto { get => _tipoCatasto; set => SetPropertyValue(nameof(TipoCatasto), ref _tipoCatasto, value); }

        private string _tipoImmobile;
        [Size(1)]
        [DisplayName("TipoImmobile")]
        public string TipoImmobile { get => _tipoImmobile; set => SetPropertyValue(nameof(TipoImmobile), ref _tipoImmobile, value); }

        private string _documentoCatastale;
        [Size(16)]
        [DisplayName("DocumentoCatastale")]
        public string DocumentoCatastale { get => _documentoCatastale; set => SetPropertyValue(nameof(DocumentoCatastale), ref _documentoCatastale, value); }

        private string _foglio;
        [Size(16)]
        [DisplayName("Foglio")]
        public string Foglio { get => _foglio; set => SetPropertyValue(nameof(Foglio), ref _foglio, value); }

        private string _particellaA;
        [Size(16)]
        [DisplayName("ParticellaA")]
        public string ParticellaA { get => _particellaA; set => SetPropertyValue(nameof(ParticellaA), ref _particellaA, value); }

        private string _particellaB;
        [Size(16)]
        [DisplayName("ParticellaB")]
        public string ParticellaB { get => _particellaB; set => SetPropertyValue(nameof(ParticellaB), ref _particellaB, value); }

        private string _subalterno;
        [Size(16)]
        [DisplayName("Subalterno")]
        public string Subalterno { get => _subalterno; set => SetPropertyValue(nameof(Subalterno), ref _subalterno, value); }

        private DateTime? _dataDomandaAccatastamento;
        [DisplayName("DataDomandaAccatastamento")]
        public DateTime? DataDomandaAccatastamento { get => _dataDomandaAccatastamento; set => SetPropertyValue(nameof(DataDomandaAccatastamento), ref _dataDomandaAccatastamento, value); }

        private string _numeroDomandaAccatastamento;
        [Size(16)]
        [DisplayName("NumeroDomandaAccatastamento")]
        public string NumeroDomandaAccatastamento { get => _numeroDomandaAccatastamento; set => SetPropertyValue(nameof(NumeroDomandaAccatastamento), ref _numeroDomandaAccatastamento, value); }

        private string _provinciaDomandaAccatastamento;
        [Size(2)]
        [DisplayName("ProvinciaDomandaAccatastamento")]
        public string ProvinciaDomandaAccatastamento { get => _provinciaDomandaAccatastamento; set => SetPropertyValue(nameof(ProvinciaDomandaAccatastamento), ref _provinciaDomandaAccatastamento, value); }

        private string _gruppo;
        [Size(100)]
        [System.ComponentModel.DisplayName("Gruppo")]
        public string Gruppo { get => _gruppo; set => SetPropertyValue(nameof(Gruppo), ref _gruppo, value); }

        private bool _amministrazioneStruttureDipendentiStudiSettore;
        [System.ComponentModel.DisplayName("AmministrazioneStruttureDipendentiStudiSettore")]
        public bool AmministrazioneStruttureDipendentiStudiSettore { get => _amministrazioneStruttureDipendentiStudiSettore; set => SetPropertyValue(nameof(AmministrazioneStruttureDipendentiStudiSettore), ref _amministrazioneStruttureDipendentiStudiSettore, value); }

        private string _sedePredefinitaAssemblea;
        [Size(800)]
        [System.ComponentModel.DisplayName("SedePredefinitaAssemblea")]
        public string SedePredefinitaAssemblea { get => _sedePredefinitaAssemblea; set => SetPropertyValue(nameof(SedePredefinitaAssemblea), ref _sedePredefinitaAssemblea, value); }

        private bool _utilizzaEmailInInvioMav;
        [System.ComponentModel.DisplayName("UtilizzaEmailInInvioMav")]
        public bool UtilizzaEmailInInvioMav { get => _utilizzaEmailInInvioMav; set => SetPropertyValue(nameof(UtilizzaEmailInInvioMav), ref _utilizzaEmailInInvioMav, value); }

        private string _codiceAttivitaAteco;
        [Size(6)]
        [System.ComponentModel.DisplayName("CodiceAttivitaAteco")]
        public string CodiceAttivitaAteco { get => _codiceAttivitaAteco; set => SetPropertyValue(nameof(CodiceAttivitaAteco), ref _codiceAttivitaAteco, value); }

        private string _desAttivitaAteco;
        [Size(100)]
        [System.ComponentModel.DisplayName("DescrizioneAttivitaAteco")]
        public string DescrizioneAttivitaAteco { get => _desAttivitaAteco; set => SetPropertyValue(nameof(DescrizioneAttivitaAteco), ref _desAttivitaAteco, value); }

        private string _PasswordAndXor;
        public string PasswordAndXor { get => _PasswordAndXor; set => SetPropertyValue(nameof(PasswordAndXor), ref _PasswordAndXor, value); }

        private bool _RegistratoAndXor;
        public bool RegistratoAndXor { get => _RegistratoAndXor; set => SetPropertyValue(nameof(RegistratoAndXor), ref _RegistratoAndXor, value); }

        private string _codicePerMav;
        [Size(3)]
        [System.ComponentModel.DisplayName("CodicePerMav")]
        public string CodicePerMav { get => _codicePerMav; set => SetPropertyValue(nameof(CodicePerMav), ref _codicePerMav, value); }

        private bool _ReminderSiNoCO;
        public bool ReminderSiNoCO { get => _ReminderSiNoCO; set => SetPropertyValue("ReminderSiNoAtAm", ref _ReminderSiNoCO, value); }

        private int _ReminderGGCO;
        public int ReminderGGCO { get => _ReminderGGCO; set => SetPropertyValue("ReminderGGAtAM", ref _ReminderGGCO, value); }

        private bool _DayReminder;
        public bool DayReminder { get => _DayReminder; set => SetPropertyValue(nameof(DayReminder), ref _DayReminder, value); }

        private bool _DayReminderSms;
        [Nullable(false)]
        public bool DayReminderSms { get => _DayReminderSms; set => SetPropertyValue(nameof(DayReminderSms), ref _DayReminderSms, value); }

        private string _CodiceDestinatarioSDI;
        public string CodiceDestinatarioSDI { get => _CodiceDestinatarioSDI; set => SetPropertyValue(nameof(CodiceDestinatarioSDI), ref _CodiceDestinatarioSDI, value); }

        [Aggregated, Association("Condominio-RangeProgressivi"), DeleteOnRemove, DoNotClone]
        public XPCollection<RangeProgressivi> RangesProgressivi
        {
            get => GetCollection<RangeProgressivi>(nameof(RangesProgressivi));
        }

        [Aggregated, Association("Condominio-RangeProgressiviBpm"), DeleteOnRemove, DoNotClone]
        public XPCollection<RangeProgressiviBpm> RangesProgressiviBpm
        {
            get => GetCollection<RangeProgressiviBpm>(nameof(RangesProgressiviBpm));
        }

        private bool? _gecowEnabled;
        public bool? GecowEnabled { get => _gecowEnabled; set => SetPropertyValue(nameof(GecowEnabled), ref _gecowEnabled, value); }

        private string _tipoContrattoGecow;
        public string TipoContrattoGecow { get => _tipoContrattoGecow; set => SetPropertyValue(nameof(TipoContrattoGecow), ref _tipoContrattoGecow, value); }

        private bool _mobypayEnabled;
        public bool MobypayEnabled { get => _mobypayEnabled; set => SetPropertyValue(nameof(MobypayEnabled), ref _mobypayEnabled, value); }

        private bool? _CondominioMinimo;
        [Nullable(true)]
        [DisplayName("CondominioMinimo")]
        public bool? CondominioMinimo { 
            get 
            {
                // The derived value is used only once UnitaImmobiliari is already loaded, so
                // reading this property never forces the units to load. Before that, the raw
                // stored value is returned, and it may be null.
                if (UnitaImmobiliari.IsLoaded)
                {
                    return GetCondominioMinimoValue(_CondominioMinimo);
                }

                return _CondominioMinimo;
            } 
            // The setter stores the raw value. Null means the getter works the answer out from the
            // effective unit count.
            set => SetPropertyValue(nameof(CondominioMinimo), ref _CondominioMinimo, value); 
        }

        /// <summary>
        /// Each entry links to a ContoCorrenteCondominio. ContoCorrenteMAV reads these entries when
        /// the default MAV send type is Sondrio, and reads CodiciContestoIntesa when it is Intesa.
        /// </summary>
        [Aggregated, Association("Condominio-CodiceSottoservizioSondrio"), DeleteOnRemove, DoNotClone]
        public XPCollection<CodiceSottoservizioSondrio> CodiciSottoservizioSondrio
        {
            get => GetCollection<CodiceSottoservizioSondrio>(nameof(CodiciSottoservizioSondrio));
        }

        [Aggregated, Association("Condominio-CodiceContestoIntesa"), DeleteOnRemove, DoNotClone]
        public XPCollection<CodiceContestoIntesa> CodiciContestoIntesa
        {
            get => GetCollection<CodiceContestoIntesa>(nameof(CodiciContestoIntesa));
        }

        [DisplayName("Copertina"), Association("ModelloDocumento-Condominio")]
        public ModelloDocumento Copertina { get => _copertina; set { SetPropertyValue(nameof(Copertina), ref _copertina, value); } }
        private ModelloDocumento _copertina;

        /// <summary>
        /// Source for ContoCorrentePredefinito and CreaFondiContiCorrenti. OnDeleting passes it to
        /// RimuoviRelazione.
        /// </summary>
        [Aggregated, Association("Condominio-ContoCorrenteCondominio"), DeleteOnRemove]
        public XPCollection<ContoCorrenteCondominio> ContiCorrenti
        {
            get => GetCollection<ContoCorrenteCondominio>(nameof(ContiCorrenti));
        }

        [Aggregated, Association("Condominio-Corpo"), DeleteOnRemove]
        public XPCollection<Corpo> Corpi
        {
            get => GetCollection<Corpo>(nameof(Corpi));
        }

        /// <summary>
        /// Drives the unit counts. NumeroUnita counts every unit. NumeroUnitaEffettive and
        /// GetUnitaAttiveAl skip units classified as pertinenze. CondominioMinimo falls back on the
        /// effective count.
        /// </summary>
        [Aggregated, Association("Condominio-UnitaImmobiliare"), DeleteOnRemove]
        public XPCollection<UnitaImmobiliare> UnitaImmobiliari
        {
            get => GetCollection<UnitaImmobiliare>(nameof(UnitaImmobiliari));
        }

        [Aggregated, Association("Condominio-GruppoAvvisiPagamento")]
        public XPCollection<GruppoAvvisiPagamento> GruppiAvvisi
        {
            get => GetCollection<GruppoAvvisiPagamento>(nameof(GruppiAvvisi));
        }

        /// <summary>
        /// Each fund helper below that can create funds searches this collection first and adds new
        /// funds to it.
        /// </summary>
        [Aggregated, Association("Condominio-Fondo"), DeleteOnRemove]
        public XPCollection<Fondo> Fondi
        {
            get => GetCollection<Fondo>(nameof(Fondi));
        }

        /// <summary>
        /// Not Aggregated, unlike most collections here. A non-empty Gestioni blocks OnDeleting.
        /// </summary>
        [Association("Condominio-Gestione"), ForceClone]
        public XPCollection<Gestione> Gestioni
        {
            get => GetCollection<Gestione>(nameof(Gestioni));
        }

        [Aggregated, Association("Condominio-Sollecito")]
        public XPCollection<Sollecito> Solleciti
        {
            get => GetCollection<Sollecito>(nameof(Solleciti));
        }

        [Association("Condominio-Fattura"), ForceClone]
        public XPCollection<Fattura> Fatture
        {
            get => GetCollection<Fattura>(nameof(Fatture));
        }

        [Association("Condominio-Pagamento")]
        public XPCollection<Pagamento> Pagamenti
        {
            get => GetCollection<Pagamento>(nameof(Pagamenti));
        }

        [Aggregated, Association("Condominio-Spesa")]
        public XPCollection<Spesa> Spese
        {
            get => GetCollection<Spesa>(nameof(Spese));
        }

        [Aggregated, Association("Condominio-InvioMav")]
        public XPCollection<InvioMav> InviiMav
        {
            get => GetCollection<InvioMav>(nameof(InviiMav));
        }

        [Aggregated, Association("Condominio-Invio896")]
        public XPCollection<Invio896> Invii896
        {
            get => GetCollection<Invio896>(nameof(Invii896));
        }

        [Aggregated, Association("Condominio-Movimento")]
        public XPCollection<Movimento> Movimenti
        {
            get => GetCollection<Movimento>(nameof(Movimenti));
        }

        [Aggregated, Association("Condominio-GruppoMovimenti")]
        public XPCollection<GruppoMovimenti> GruppiMovimenti
        {
            get => GetCollection<GruppoMovimenti>(nameof(GruppiMovimenti));
        }

        [Aggregated, Association("Condominio-ElaborazioneInteressiPassivi"), DeleteOnRemove]
        public XPCollection<ElaborazioneInteressiPassivi> ElaborazioniInteressiPassivi
        {
            get => GetCollection<ElaborazioneInteressiPassivi>(nameof(ElaborazioniInteressiPassivi));
        }

        [Aggregated, Association("Condominio-CategoriaDocumenti")]
        public XPCollection<CategoriaDocumenti> CategorieDocumenti
        {
            get => GetCollection<CategoriaDocumenti>(nameof(CategorieDocumenti));
        }

        [Aggregated, Association("Condominio-ModelloAc")]
        public XPCollection<ModelloAc> ModelliAc
        {
            get => GetCollection<ModelloAc>(nameof(ModelliAc));
        }

        [Aggregated, Association("Condominio-Bonifico"), DeleteOnRemove]
        public XPCollection<Bonifico> Bonifici
        {
            get => GetCollection<Bonifico>(nameof(Bonifici));
        }

        [Aggregated, Association("Condominio-ModelloF24"), DeleteOnRemove]
        public XPCollection<ModelloF24> ModelliF24
        {
            get => GetCollection<ModelloF24>(nameof(ModelliF24));
        }

        [Aggregated, Association("Condominio-CertificazioneRitenute"), DeleteOnRemove]
        public XPCollection<CertificazioneRitenute> Certificazioni
        {
            get => GetCollection<CertificazioneRitenute>(nameof(Certificazioni));
        }

        [Association("Condominio-PraticaDetrazioneFiscale"), ForceClone]
        public XPCollection<PraticaDetrazioneFiscale> PraticheDetrazioneFiscale
        {
            get => GetCollection<PraticaDetrazioneFiscale>(nameof(PraticheDetrazioneFiscale));
        }

        [Aggregated, Association("Condominio-Modello770Base")]
        public XPCollection<Modello770Base> Modelli770
        {
            get => GetCollection<Modello770Base>(nameof(Modelli770));
        }

        [Aggregated, Association("Condominio-CertificazioneUnica")]
        public XPCollection<CertificazioneUnica> CertificazioniUniche
        {
            get => GetCollection<CertificazioneUnica>(nameof(CertificazioniUniche));
        }

        [Association("Condominio-DistintaGestioneIncassi"), ForceClone]
        public XPCollection<DistintaGestioneIncassi> DistinteGestioneIncassi
        {
            get => GetCollection<DistintaGestioneIncassi>(nameof(DistinteGestioneIncassi));
        }

        [Aggregated, Association("Condominio-CertificazioneBeniImmobili")]
        public XPCollection<CertificazioneBeniImmobili> CertificazioniBeniImmboli
        {
            get => GetCollection<CertificazioneBeniImmobili>(nameof(CertificazioniBeniImmboli));
        }

        [Aggregated, Association("Condominio-FornitoreCondominio"), DeleteOnRemove]
        public XPCollection<FornitoreCondominio> Fornitori
        {
            get => GetCollection<FornitoreCondominio>(nameof(Fornitori));
        }

        [Aggregated, Association("Condominio-ParteComune"), DeleteOnRemove]
        public XPCollection<ParteComune> PartiComuni
        {
            get => GetCollection<ParteComune>(nameof(PartiComuni));
        }

        [Association("Condominio-ScadenzaManuale"), ForceClone]
        public XPCollection<ScadenzaManuale> ScadenzeManuali
        {
            get => GetCollection<ScadenzaManuale>(nameof(ScadenzeManuali));
        }

        [Association("Condominio-Intervento"), ForceClone]
        public XPCollection<Intervento> Interventi
        {
            get => GetCollection<Intervento>(nameof(Interventi));
        }

        [Aggregated, Association("Condominio-ConsigliereCondominio"), DeleteOnRemove]
        public XPCollection<ConsigliereCondominio> Consiglieri
        {
            get => GetCollection<ConsigliereCondominio>(nameof(Consiglieri));
        }

        [Aggregated, Association("Condominio-Versamento")]
        public XPCollection<Versamento> Versamenti
        {
            get => GetCollection<Versamento>(nameof(Versamenti));
        }

        [Aggregated, Association("Condominio-ComunicazioneWebCondominio"), DoNotClone]
        public XPCollection<ComunicazioneWebCondominio> Comunicazioni
        {
            get => GetCollection<ComunicazioneWebCondominio>(nameof(Comunicazioni));
        }

        [Aggregated, Association("Condominio-OperatoreCondominio"), DeleteOnRemove]
        public XPCollection<OperatoreCondominio> Operatori
        {
            get => GetCollection<OperatoreCondominio>(nameof(Operatori));
        }

        [Association("Condominio-RegistroAmministratore"), Aggregated, DeleteOnRemove]
        public XPCollection<RegistroAmministratore> RegistroAmministratori
        {
            get => GetCollection<RegistroAmministratore>(nameof(RegistroAmministratori));
        }

        [Association("Condominio-Postalizzazione"), DoNotClone, Aggregated]
        public XPCollection<Postalizzazione> Postalizzazioni
        {
            get => GetCollection<Postalizzazione>(nameof(Postalizzazioni));
        }

        [Association("Condominio-PolizzaAssicurativa")]
        public XPCollection<PolizzaAssicurativa> Polizze
        {
            get => GetCollection<PolizzaAssicurativa>(nameof(Polizze));
        }

        [Association("Condominio-Sinistro")]
        public XPCollection<Sinistro> Sinistri
        {
            get => GetCollection<Sinistro>(nameof(Sinistri));
        }

        [Association("Condominio-Pratica")]
        public XPCollection<Pratica> Pratiche
        {
            get => GetCollection<Pratica>(nameof(Pratiche));
        }

        [Association("Condominio-Contratto")]
        public XPCollection<Contratto> Contratti
        {
            get => GetCollection<Contratto>(nameof(Contratti));
        }

        [Association("Condominio-SoggettoSinistro")]
        public XPCollection<SoggettoSinistro> SoggettiSinistro
        {
            get => GetCollection<SoggettoSinistro>(nameof(SoggettiSinistro));
        }

        [Association("Condominio-DilazioneRateCondomino")]
        public XPCollection<DilazioneRateCondomino> Dilazioni
        {
            get => GetCollection<DilazioneRateCondomino>(nameof(Dilazioni));
        }

        [Association("Condominio-PianoRientroFornitore")]
        public XPCollection<TormeRa.Model.Fatture.Dilazione.PianoRientroFornitore> PianiDiRientro
        {
            get => GetCollection<TormeRa.Model.Fatture.Dilazione.PianoRientroFornitore>(nameof(PianiDiRientro));
        }

        /// <summary>
        /// GetConfigurazioneSollecito trims this collection to its first item whenever it holds
        /// more than one.
        /// </summary>
        [Aggregated, Association("Condominio-ConfigurazioneSollecito"), DeleteOnRemove]
        public XPCollection<ConfigurazioneSollecito> ConfigurazioniSolleciti
        {
            get => GetCollection<ConfigurazioneSollecito>(nameof(ConfigurazioniSolleciti));
        }
        /// <summary>
        /// NonPersistent, so it is computed on each read. It is true only when the studio's
        /// reminder configuration and this condominium's are both active. Each read goes through
        /// GetConfigurazioneSollecito, so it can remove surplus configurations and calls
        /// RestoreStudio.
        /// </summary>
        [NonPersistent]
        public bool SollecitiAutomaticiAttivi { get => (GetConfigurazioneSollecito(true)?.Attiva ?? false); }

        /// <summary>
        /// XPO calls this only for newly created objects, not for ones loaded from the database, so
        /// these defaults never overwrite stored values. base.AfterConstruction runs first. Two
        /// separate Indirizzo objects are created, so the normal and fiscal addresses are distinct
        /// records.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            IndirizzoFiscale = new Indirizzo(Session);
            Indirizzo = new Indirizzo(Session);
            Dicitura = "Condominio";
            this.TitolarePagamentoF24 = TitolarePagamentoF24.Contribuente;
        }

        /// <summary>
        /// Each of these three getters passes the condominium's own value ahead of the studio's to
        /// StringUtils.FirstNotNullNotEmpty. Studio must be non-null, because its field is read
        /// unconditionally.
        /// </summary>
        public string GetAbiHomeBanking()
        {
            return StringUtils.FirstNotNullNotEmpty(new string[] { HomeBankingAbi, Studio.HomeBankingAbi });
        }

        public string GetCabHomeBanking()
        {
            return StringUtils.FirstNotNullNotEmpty(new string[] { HomeBankingCab, Studio.HomeBankingCab });
        }

        public string GetCodiceSiaHomeBanking()
        {
            return StringUtils.FirstNotNullNotEmpty(new string[] { CodiceSia, Studio.CodiceSia });
        }

        // ILookupItem
        public string DescrizioneLookup
        {
            get
            {
                return Denominazione;
            }
        }

        /// <summary>
        /// Returns the first account flagged Predefinito, in collection order. If several are
        /// flagged only the first counts, and the result is null when none is flagged.
        /// </summary>
        public ContoCorrenteCondominio ContoCorrentePredefinito
        {
            get
            {
                return ContiCorrenti.FirstOrDefault(c => c.Predefinito);
            }
        }

        public ContoCorrenteCondominio ContoCorrenteMAV
        {
            get
            {
                ContoCorrenteCondominio ret = null;

                // Only the Sondrio and Intesa send types search their code collections. Each
                // branch follows the same rule.
                if (InvioPredefinitoMAV != null)
                {
                    var tipoInvio = InvioPredefinitoMAV.Value;
                    switch (tipoInvio)
                    {
                        case TipoInvioPredefinitoMAV.Sondrio:
                            if (CodiciSottoservizioSondrio.Any())
                            {
                                // A code linked to the default account wins; otherwise the first
                                // code's account is used. For example, with two Sondrio codes
                                // where only the second points to the Predefinito account, that
                                // account is returned.
                                if (CodiciSottoservizioSondrio.Any(x => x.ContoCorrenteCondominio.Predefinito))
                                {
                                    ret = CodiciSottoservizioSondrio.FirstOrDefault(x => x.ContoCorrenteCondominio.Predefinito).ContoCorrenteCondominio;
                                }
                                else
                                {
                                    ret = CodiciSottoservizioSondrio.FirstOrDefault().ContoCorrenteCondominio;
                                }
                            }
                            break;
                        case TipoInvioPredefinitoMAV.Intesa:
                            if (CodiciContestoIntesa.Any())
                            {
                                if (CodiciContestoIntesa.Any(x => x.ContoCorrenteCondominio.Predefinito))
                                {
                                    ret = CodiciContestoIntesa.FirstOrDefault(x => x.ContoCorrenteCondominio.Predefinito).ContoCorrenteCondominio;
                                }
                                else
                                {
                                    ret = CodiciContestoIntesa.FirstOrDefault().ContoCorrenteCondominio;
                                }
                            }
                            break;
                    }
                }

                // Covers a null send type, an empty code collection and any other enum value: all
                // of them fall back to the default account, which may itself be null.
                if (ret == null)
                {
                    ret = ContoCorrentePredefinito;
                }

                return ret;
            }
        }

        /// <summary>
        /// Looks at the default account's own Fondi, not the condominium's Fondi. Returns null when
        /// there is no default account or that account has no funds.
        /// </summary>
        public Fondo GetFondoBancaPredefinito()
        {
            if (this.ContoCorrentePredefinito == null)
                return null;

            return this.ContoCorrentePredefinito.Fondi.FirstOrDefault();
        }

        public void CreaFondiContiCorrenti()
        {
            foreach (ContoCorrenteCondominio conto in ContiCorrenti)
            {
                // Matches by account Id, so running this again adds funds only for accounts that
                // still have none. Only the in-memory Fondi collection is scanned, and nothing is
                // committed here. With Istituto "ABC" and NumeroConto "123", the new fund is
                // described as "ABC c/c 123".
                Fondo fondo = Fondi.FirstOrDefault(f => (f.ContoCorrente != null) && (f.ContoCorrente.Id == conto.Id));
                if (fondo == null)
                {
                    fondo = new Fondo(Session);
                    fondo.Descrizione = string.Format("{0} c/c {1}", conto.Istituto, conto.NumeroConto);
                    fondo.ContoCorrente = conto;
                    fondo.Tipologia = "Conto Corrente";
                    Fondi.Add(fondo);
                }
            }
        }

        public Fondo GetFondoVersamentiEccesso(string codiceTributo, bool creaFondo = true)
        {
            // Unsaved funds already in the Fondi collection are checked first, then the session
            // query is used, so a repeated call before saving does not create a second fund.
            Fondo fondo = Fondi.FirstOrDefault(f => (f.VersamentiEccessoF24 == true) && (f.CodiceTributoF24 == codiceTributo));
            if (fondo == null)
                fondo = new XPQuery<Fondo>(this.Session).FirstOrDefault(f => (f.Condominio == this) && (f.VersamentiEccessoF24 == true) && (f.CodiceTributoF24 == codiceTributo));
            // With creaFondo false, a missing fund gives null and nothing is created. Otherwise
            // the new fund is flagged VersamentiEccessoF24 with the same code, so the next call
            // finds it in Fondi. For the code "X" its description is "Vers. Eccesso X".
            if ((fondo == null) && creaFondo)
            {
                fondo = new Fondo(this.Session);
                fondo.Tipologia = "Erario";
                fondo.Descrizione = string.Format("Vers. Eccesso {0}", codiceTributo);
                fondo.DettaglioPagamentiPatrimoniale = true;
                fondo.DettaglioVersamentiPatrimoniale = true;
                fondo.VersamentiEccessoF24 = true;
                fondo.CodiceTributoF24 = codiceTributo;
                Fondi.Add(fondo);
            }
            return fondo;
        }

        /// <summary>
        /// An iterator: nothing runs until the result is enumerated, and it never creates funds
        /// because it passes false. Codes without a fund are skipped, and a code repeated in the
        /// list yields its fund again.
        /// </summary>
        public IEnumerable<Fondo> GetFondiVersamentiEccesso(List<string> codiciTributo)
        {
            foreach (string codiceTributo in codiciTributo)
            {
                Fondo fondo = GetFondoVersamentiEccesso(codiceTributo, false);
                if (fondo != null)
                {
                    yield return fondo;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup order as GetFondoVersamentiEccesso: unsaved funds in Fondi, then a
        /// session query, then a new fund. Repeated calls before saving therefore reuse one fund.
        /// Unlike that method, it always creates a fund when none is found.
        /// </summary>
        public Fondo GetFondoCreditiImposta()
        {
            Fondo fondo = Fondi.FirstOrDefault(x => x.CreditoImposta);

            if (fondo != null)
            {
                return fondo;
            }

            fondo = new XPQuery<Fondo>(this.Session).FirstOrDefault(f => (f.Condominio == this) && (f.CreditoImposta == true));
            if (fondo == null)
            {
                fondo = new Fondo(this.Session);
                fondo.Tipologia = "Erario";
                fondo.CreditoImposta = true;
                fondo.Descrizione = "Crediti Imposta";
                fondo.DettaglioPagamentiPatrimoniale = true;
                fondo.DettaglioVersamentiPatrimoniale = true;
                Fondi.Add(fondo);
            }
            return fondo;
        }

        public Fondo GetFondoTesoreria(UnitOfWork uow)
        {
            string descrizioneFondo = "Fondo Tesoreria MobyPay Carta di Credito/SEPA";

            // Finds the fund by description prefix in Fondi only, with no session query, and
            // returns the first match.
            IEnumerable<Fondo> fondiPerPasso = Fondi.Where(xFondo => xFondo.Descrizione.StartsWith(descrizioneFondo));

            if (fondiPerPasso != null && fondiPerPasso.Count() > 0)
            {
                return fondiPerPasso.FirstOrDefault();
            }
            else
            {
                Fondo newFondo = new Fondo(uow);

                newFondo.Tipologia = "FONDI DIVERSI";
                newFondo.Descrizione = descrizioneFondo;
                newFondo.DettaglioPagamentiPatrimoniale = true;
                newFondo.DettaglioVersamentiPatrimoniale = true;
                newFondo.WebEnabled = true;
                // Ordinamento continues after the highest existing value: existing values 1 and 4
                // give 5, and no funds give 1.
                int ordinamen = 1;
                if (Fondi != null && Fondi.Count() > 0)
                {
                    ordinamen = Fondi.Max(x => x.Ordinamento) + 1;
                }

                newFondo.Ordinamento = ordinamen;
                newFondo.ContoCorrente = null;
                Fondi.Add(newFondo);
                // Commits the whole unit of work, so other pending changes held by uow are saved
                // by this call too. The path that finds an existing fund commits nothing.
                uow.CommitChanges();

                return newFondo;
            }
        }

        /// <summary>
        /// Counts every unit, pertinenze included. Reading it loads UnitaImmobiliari.
        /// </summary>
        public int NumeroUnita
        {
            get
            {
                return UnitaImmobiliari.Count;
            }
        }

        /// <summary>
        /// Units with no classification count as effective. For example, 10 units of which 3 have a
        /// Pertinenza classification give 7.
        /// </summary>
        public int NumeroUnitaEffettive
        {
            get
            {
                return UnitaImmobiliari.Count(x => x.Classificazione == null || !x.Classificazione.Pertinenza);
            }
        }

        /// <summary>
        /// Numbered automatically in OnSaving when a condominium is first saved.
        /// </summary>
        private int _intId;
        public int IntId { get => _intId; set => SetPropertyValue(nameof(IntId), ref _intId, value); }

        [DisplayName("UltimoDownloadFattureAndxor")]
        [Nullable(true)]
        public DateTime? UltimoDownloadFattureAndxor { get => _ultimoDownloadFattureAndxor; set => SetPropertyValue(nameof(UltimoDownloadFattureAndxor), ref _ultimoDownloadFattureAndxor, value); }
        private DateTime? _ultimoDownloadFattureAndxor;

        /// <summary>
        /// With HomeBankingInviaF24ComeCondominio set, the condominium's own fiscal code is the
        /// sender. Otherwise the studio's PartitaIva is passed ahead of its CodiceFiscale.
        /// </summary>
        public string GetCodiceMittenteF24()
        {
            if (HomeBankingInviaF24ComeCondominio)
            {
                return CodiceFiscale;
            }
            else
            {
                return StringUtils.FirstNotNullNotEmpty(new string[] { this.Studio.PartitaIva, this.Studio.CodiceFiscale });
            }
        }

        public ConfigurazioneSollecito GetConfigurazioneSollecito(bool attiva)
        {
            // Side effect on every call: when more than one configuration exists, each one except
            // the first is removed from the collection, so later code sees at most one. The list
            // is copied with ToList before removing, because removing while enumerating the live
            // collection would fail.
            if (ConfigurazioniSolleciti.Count() > 1)
            {
                Guid confValidaId = ConfigurazioniSolleciti.FirstOrDefault().Id;
                foreach (ConfigurazioneSollecito t in ConfigurazioniSolleciti.Where(x => x.Id != confValidaId).ToList())
                {
                    ConfigurazioniSolleciti.Remove(t);
                }
            }

            ConfigurazioneSollecito configurazioneSollecito = null;
            // With attiva false, the remaining configuration is returned whether it is active or
            // not. With attiva true, it is returned only when both the studio's configuration and
            // its own are active; otherwise the result is null.
            if (!attiva)
            {
                configurazioneSollecito = ConfigurazioniSolleciti.FirstOrDefault();
            }
            else
            {
                if (Studio.GetConfigurazioneSollecito()?.Attiva == true)
                {
                    if (ConfigurazioniSolleciti.Any(x => x.Attiva))
                    {
                        configurazioneSollecito = ConfigurazioniSolleciti.FirstOrDefault(x => x.Attiva);
                    }
                }
            }

            // RestoreStudio runs on whichever configuration is returned, on every call.
            configurazioneSollecito?.RestoreStudio();

            return configurazioneSollecito;
        }

        /// <summary>
        /// A stored value wins. Otherwise fewer than 8 effective units makes the condominium
        /// minimal: 7 units give true and 8 give false.
        /// </summary>
        private bool GetCondominioMinimoValue(bool? value)
        {
            if (value != null) return value.Value;

            return this.NumeroUnitaEffettive < 8;
        }

        /// <summary>
        /// Has three states. "Assente" means no configuration exists. "Abilitato" means the
        /// studio's configuration and this one are both active. "Disabilitato" means a
        /// configuration exists but either of the two is inactive. Each read can call
        /// GetConfigurazioneSollecito twice, with its cleanup and RestoreStudio each time.
        /// </summary>
        public string SollecitoAutomatico
        {
            get
            {
                if (GetConfigurazioneSollecito(false) != null)
                {
                    if (GetConfigurazioneSollecito(true) != null)
                    {
                        return "Abilitato";
                    }
                    else
                    {
                        return "Disabilitato";
                    }
                }
                else
                {
                    return "Assente";
                }
            }
        }

        /// <summary>
        /// Returns "Personalizzata" whenever the condominium has any configuration, active or not.
        /// Reading it runs the same cleanup in GetConfigurazioneSollecito.
        /// </summary>
        public string TipoConfigurazione
        {
            get
            {
                if (GetConfigurazioneSollecito(false) != null)
                {
                    return "Personalizzata";
                }
                else
                {
                    return "Assente";
                }
            }
        }

        public int GetUnitaAttiveAl(DateTime dataRiferimento)
        {
            // A deactivated condominium returns 0 only when its deactivation date is strictly
            // before the reference date. If it was deactivated on that very day, or has no date,
            // the method falls through and its units are counted.
            if (this.Disattivato)
            {
                if (this.DataDisattivazione != null)
                {
                    if (this.DataDisattivazione < dataRiferimento)
                    {
                        return 0;
                    }
                }
            }

            // -- ritorno condominio con UI non disattivata alla data di riferimento
            var unitaAttive = this.UnitaImmobiliari.Where(x => !x.Disattivata || x.DataDisattivazione == null || x.DataDisattivazione >= dataRiferimento).ToList();

            // A unit is kept if it is not deactivated, has no deactivation date, or its date is on
            // or after the reference date. Pertinenze are then left out, as in
            // NumeroUnitaEffettive. For example, a unit deactivated the day before the reference
            // is dropped, and one deactivated on the reference day is kept.
            if (unitaAttive.Count == 0)
            {
                return 0;
            }
            else
            {
                return unitaAttive.Count(x => x.Classificazione == null || !x.Classificazione.Pertinenza);
            }
        }

        [Aggregated, Association("LogInviiMav-Condominio")]
        [DisplayName("LogInviiMav")]
        public XPCollection<LogInviiMav> LogInviiMav { get => GetCollection<LogInviiMav>(nameof(LogInviiMav)); }

        protected override void OnSaving()
        {
            // base.OnSaving runs first. The IsNew check means the number is assigned only on the
            // first save, and later saves keep it.
            base.OnSaving();

            if (IsNew && Session != null)
            {
                // A new condominium takes one more than the highest IntId already stored or being
                // saved in the same unit of work, so the first one saved gets 1 on an empty table.
                // The query and the assignment are two separate steps, so two sessions saving at
                // the same moment can read the same maximum and produce the same value.
                var maxSalvati = new XPQuery<Condominio>(this.Session).Select(x => (int?)x.IntId).Max() ?? 0;
                // Other new condominiums queued in the same session are included, but not this
                // one, so a batch gets distinct numbers. With 5 as the stored maximum and another
                // queued condominium already given 6, this one gets 7. A queued condominium not
                // yet processed still shows its current IntId, which is 0 unless set.
                var maxInSalvataggio = Session.GetObjectsToSave().OfType<Condominio>()
                    .Where(x => x != this).Select(x => x.IntId).DefaultIfEmpty(0).Max();
                this.IntId = Math.Max(maxSalvati, maxInSalvataggio) + 1;
            }
        }
    }
}
