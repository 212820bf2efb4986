/*
 * Models a web communication with publication and expiry dates, highlighting, title, body,
 * category and audience, together with attachments and four kinds of link rows that address it to
 * studios, condominiums, council members and subjects. Each link class pairs one ComunicazioneWeb
 * with one target through matching XPO associations, and its validator requires both ends. The
 * communication owns these collections as aggregated children, so deleting it also deletes its
 * links and attachments. New instances get their defaults in AfterConstruction, which XPO calls
 * when an object is created, not when it is loaded.
 */
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Web
{
    [Validator(typeof(ComunicazioneWebValidator))]
    public class ComunicazioneWeb : TrackedEntity<Guid>
    {
        public ComunicazioneWeb()
        { }

        public ComunicazioneWeb(DevExpress.Xpo.Session session)
            : base(session)
        { }

        /// <summary>
        /// Runs for newly created objects only, so records loaded from storage keep their saved
        /// values. The base call runs before the defaults are set. A new communication therefore
        /// starts with today's date, category Livello2 and publication Studi.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // DateTime.Today carries midnight as its time, so the default holds only a date.
            DataPubblicazione = DateTime.Today;
            Categoria = CategoriaComunicazione.Livello2;
            Pubblicazione = PubblicazioneComunicazione.Studi;
        }

        /// <summary>
        /// The dates of this class are written through StripTimeConverter on their way to storage;
        /// the field itself keeps whatever the setter received.
        /// </summary>
        DateTime _dataPubblicazione;
        [System.ComponentModel.DisplayName("DataPubblicazione")]
        [DevExpress.Xpo.ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataPubblicazione
        {
            get { return _dataPubblicazione; }
            // These setters pass the property name as a literal string rather than nameof.
            // Renaming a property therefore means renaming the literal too, or change
            // notifications will carry the old name.
            set { SetPropertyValue("DataPubblicazione", ref _dataPubblicazione, value); }
        }

        DateTime? _dataScadenza;
        [System.ComponentModel.DisplayName("DataScadenza")]
        [DevExpress.Xpo.ValueConverter(typeof(StripTimeConverter))]
        public DateTime? DataScadenza
        {
            get { return _dataScadenza; }
            set { SetPropertyValue("DataScadenza", ref _dataScadenza, value); }
        }

        bool _evidenzia;
        [System.ComponentModel.DisplayName("Evidenzia")]
        public bool Evidenzia
        {
            get { return _evidenzia; }
            set { SetPropertyValue("Evidenzia", ref _evidenzia, value); }
        }

        DateTime? _evidenziaFinoAl;
        [DevExpress.Xpo.ValueConverter(typeof(StripTimeConverter))]
        public DateTime? EvidenziaFinoAl
        {
            get { return _evidenziaFinoAl; }
            set { SetPropertyValue("EvidenziaFinoAl", ref _evidenziaFinoAl, value); }
        }

        string _titolo;
        /// <summary>
        /// Size(800) sets the column length for the title, while Messaggio below is declared
        /// Unlimited so XPO maps it to the provider's unbounded text type.
        /// </summary>
        [DevExpress.Xpo.Size(800)]
        [System.ComponentModel.DisplayName("Titolo")]
        public string Titolo
        {
            get { return _titolo; }
            set { SetPropertyValue("Titolo", ref _titolo, value); }
        }

        string _messaggio;
        [DevExpress.Xpo.Size(DevExpress.Xpo.SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("Messaggio")]
        public string Messaggio
        {
            get { return _messaggio; }
            set { SetPropertyValue("Messaggio", ref _messaggio, value); }
        }

        CategoriaComunicazione _categoria;
        [System.ComponentModel.DisplayName("Categoria")]
        public CategoriaComunicazione Categoria
        {
            get { return _categoria; }
            set { SetPropertyValue(nameof(Categoria), ref _categoria, value); }
        }

        PubblicazioneComunicazione _pubblicazione;
        public PubblicazioneComunicazione Pubblicazione
        {
            get { return _pubblicazione; }
            set { SetPropertyValue(nameof(Pubblicazione), ref _pubblicazione, value); }
        }

        /// <summary>
        /// Aggregated makes each attachment part of the communication, so the attachments are
        /// deleted with it. The association name must equal the one used on the
        /// AllegatoComunicazioneWeb side.
        /// </summary>
        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ComunicazioneWeb-AllegatoComunicazioneWeb"), TormeRa.Common.Attributes.DeleteOnRemove]
        public DevExpress.Xpo.XPCollection<Documenti.AllegatoComunicazioneWeb> Allegati
        {
            get { return GetCollection<Documenti.AllegatoComunicazioneWeb>(nameof(Allegati)); }
        }

        /// <summary>
        /// Each audience collection holds link rows whose Comunicazione property carries the same
        /// association name, shown below. XPO keeps both ends in step: adding a row here sets its
        /// Comunicazione, and setting a row's Comunicazione adds it here.
        /// </summary>
        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebStudio"), TormeRa.Common.Attributes.DeleteOnRemove]
        public DevExpress.Xpo.XPCollection<ComunicazioneWebStudio> Studi
        {
            get { return GetCollection<ComunicazioneWebStudio>(nameof(Studi)); }
        }

        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebCondominio"), TormeRa.Common.Attributes.DeleteOnRemove]
        public DevExpress.Xpo.XPCollection<ComunicazioneWebCondominio> Condomini
        {
            get { return GetCollection<ComunicazioneWebCondominio>(nameof(Condomini)); }
        }


        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebConsigliere"), TormeRa.Common.Attributes.DeleteOnRemove]
        public DevExpress.Xpo.XPCollection<ComunicazioneWebConsigliere> Consiglieri
        {
            get { return GetCollection<ComunicazioneWebConsigliere>(nameof(Consiglieri)); }
        }

        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebSoggetto"), TormeRa.Common.Attributes.DeleteOnRemove]
        public DevExpress.Xpo.XPCollection<ComunicazioneWebSoggetto> Soggetti
        {
            get { return GetCollection<ComunicazioneWebSoggetto>(nameof(Soggetti)); }
        }

    }

    public class ComunicazioneWebCondominioValidator : AbstractValidator<ComunicazioneWebCondominio>
    {
        public ComunicazioneWebCondominioValidator()
        {
            // Both ends are required, so a row with either Comunicazione or Condominio null fails
            // validation.
            this.RuleFor(x => x.Comunicazione).NotNull();
            this.RuleFor(x => x.Condominio).NotNull();
        }
    }


    /// <summary>
    /// One row addresses the communication to one condominium. No unique index is declared here,
    /// unlike ProfiloAbilitazioneSoggetto, so the database does not refuse two rows for the same
    /// pair.
    /// </summary>
    [Validator(typeof(ComunicazioneWebCondominioValidator))]
    public class ComunicazioneWebCondominio : ConvertedEntity<Guid>
    {
        public ComunicazioneWebCondominio()
        { }

        public ComunicazioneWebCondominio(DevExpress.Xpo.Session session)
            : base(session)
        { }

        private ComunicazioneWeb _comunicazione;
        /// <summary>
        /// This association name must match the one on ComunicazioneWeb.Condomini; a mismatch
        /// leaves XPO unable to pair the ends.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Comunicazione")]
        [DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebCondominio")]
        public ComunicazioneWeb Comunicazione
        {
            get
            {
                return _comunicazione;
            }
            set
            {
                SetPropertyValue(nameof(Comunicazione), ref _comunicazione, value);
            }
        }

        /// <summary>
        /// Pairs with the end on Condominio that uses the same association name, which lets a
        /// condominium reach the communications addressed to it.
        /// </summary>
        Condomini.Condominio _condominio;
        [DevExpress.Xpo.DisplayName("Condominio")]
        [DevExpress.Xpo.Association("Condominio-ComunicazioneWebCondominio")]
        public Condomini.Condominio Condominio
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


    }

    public class ComunicazioneWebConsigliereValidator : AbstractValidator<ComunicazioneWebConsigliere>
    {
        public ComunicazioneWebConsigliereValidator()
        {
            // Requires both the communication and the council member.
            this.RuleFor(x => x.Comunicazione).NotNull();
            this.RuleFor(x => x.Consigliere).NotNull();
        }
    }
    /// <summary>
    /// Targets a ConsigliereCondominio record rather than a Soggetto, so these rows are kept apart
    /// from the subject links below.
    /// </summary>
    [Validator(typeof(ComunicazioneWebConsigliereValidator))]
    public class ComunicazioneWebConsigliere : ConvertedEntity<Guid>
    {
        public ComunicazioneWebConsigliere()
        { }

        public ComunicazioneWebConsigliere(DevExpress.Xpo.Session session)
            : base(session)
        { }

        private ComunicazioneWeb _comunicazione;
        [DevExpress.Xpo.DisplayName("Comunicazione")]
        [DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebConsigliere")]
        public ComunicazioneWeb Comunicazione
        {
            get
            {
                return _comunicazione;
            }
            set
            {
                SetPropertyValue(nameof(Comunicazione), ref _comunicazione, value);
            }
        }

        /// <summary>
        /// The association name ties this reference to the matching end on ConsigliereCondominio.
        /// </summary>
        Condomini.ConsigliereCondominio _consigliere;
        [DevExpress.Xpo.DisplayName("Consigliere")]
        [DevExpress.Xpo.Association("ConsigliereCondominio-ComunicazioneWebConsigliere")]
        public Condomini.ConsigliereCondominio Consigliere
        {
            get
            {
                return _consigliere;
            }
            set
            {
                SetPropertyValue(nameof(Consigliere), ref _consigliere, value);
            }
        }


    }


    public class ComunicazioneWebSoggettoValidator : AbstractValidator<ComunicazioneWebSoggetto>
    {
        public ComunicazioneWebSoggettoValidator()
        {
            // Requires both the communication and the subject; like the other link validators, it
            // checks only presence, not duplicates.
            this.RuleFor(x => x.Comunicazione).NotNull();
            this.RuleFor(x => x.Soggetto).NotNull();
        }
    }
    /// <summary>
    /// One row addresses the communication directly to one subject, with no condominium involved.
    /// </summary>
    [Validator(typeof(ComunicazioneWebSoggettoValidator))]
    public class ComunicazioneWebSoggetto : ConvertedEntity<Guid>
    {
        public ComunicazioneWebSoggetto()
        { }

        public ComunicazioneWebSoggetto(DevExpress.Xpo.Session session)
            : base(session)
        { }

        private ComunicazioneWeb _comunicazione;
        [DevExpress.Xpo.DisplayName("Comunicazione")]
        [DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebSoggetto")]
        public ComunicazioneWeb Comunicazione
        {
            get
            {
                return _comunicazione;
            }
            set
            {
                SetPropertyValue(nameof(Comunicazione), ref _comunicazione, value);
            }
        }

        Anagrafiche.Soggetto _soggetto;
        [DevExpress.Xpo.DisplayName("Soggetto")]
        [DevExpress.Xpo.Association("Soggetto-ComunicazioneWebSoggetto")]
        public Anagrafiche.Soggetto Soggetto
        {
            get
            {
                return _soggetto;
            }
            set
            {
                SetPropertyValue(nameof(Soggetto), ref _soggetto, value);
            }
        }


    }

    public class ComunicazioneWebStudioValidator : AbstractValidator<ComunicazioneWebStudio>
    {
        public ComunicazioneWebStudioValidator()
        {
            // Requires both the communication and the studio.
            this.RuleFor(x => x.Comunicazione).NotNull();
            this.RuleFor(x => x.Studio).NotNull();
        }
    }
    /// <summary>
    /// One row addresses the communication to one studio; ComunicazioneWeb.Studi holds these rows,
    /// and they are deleted with it.
    /// </summary>
    [Validator(typeof(ComunicazioneWebStudioValidator))]
    public class ComunicazioneWebStudio : ConvertedEntity<Guid>
    {
        public ComunicazioneWebStudio()
        { }

        public ComunicazioneWebStudio(DevExpress.Xpo.Session session)
            : base(session)
        { }

        ComunicazioneWeb _comunicazione;
        [DevExpress.Xpo.DisplayName("Comunicazione")]
        [DevExpress.Xpo.Association("ComunicazioneWeb-ComunicazioneWebStudio")]
        public ComunicazioneWeb Comunicazione
        {
            get
            {
                return _comunicazione;
            }
            set
            {
                SetPropertyValue(nameof(Comunicazione), ref _comunicazione, value);
            }
        }


        /// <summary>
        /// Written with the Model.Studi prefix because this file does not import that namespace. It
        /// pairs with the StudioAmministratori end that carries the same association name.
        /// </summary>
        Model.Studi.StudioAmministratori _studio;
        [DevExpress.Xpo.DisplayName("Studio")]
        [DevExpress.Xpo.Association("StudioAmministratori-ComunicazioneWebStudio")]
        public Model.Studi.StudioAmministratori Studio
        {
            get
            {
                return _studio;
            }
            set
            {
                SetPropertyValue(nameof(Studio), ref _studio, value);
            }
        }

    }
}
