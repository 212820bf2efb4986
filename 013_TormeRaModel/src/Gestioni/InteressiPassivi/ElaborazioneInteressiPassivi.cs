/*
 * Stores one ElaborazioneInteressiPassivi for a Condominio together with the per-intestatario
 * amounts attached to it. The parent holds the parameters: period bounds, an optional
 * InizioInteressi, GiorniInteresse, TassoInteresse and an optional minimum threshold. It owns its
 * InteressiPassiviIntestatario rows through an aggregated two-way association. Each row points
 * back to the parent and to one IntestatarioUnitaImmobiliare, with a description and an Importo.
 * Every setter goes through SetPropertyValue, so the XPO session tracks each change, and neither
 * validator adds rules.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni.Intestatari;

namespace TormeRa.Model.Gestioni.InteressiPassivi
{
    /// <summary>
    /// The constructor registers no rules, so validation through the Validator attribute below
    /// reports no failures for any instance.
    /// </summary>
    public class ElaborazioneInteressiPassiviValidator : FluentValidation.AbstractValidator<ElaborazioneInteressiPassivi>
    {
        public ElaborazioneInteressiPassiviValidator()
        {
        }
    }

    [FluentValidation.Attributes.Validator(typeof(ElaborazioneInteressiPassiviValidator))]
    public class ElaborazioneInteressiPassivi : TormeRa.Common.TrackedEntity<Guid>
    {
        /// <summary>
        /// Setters write these fields only through SetPropertyValue, which raises XPO change
        /// notifications and marks the object modified. Assigning a field directly would bypass
        /// that tracking.
        /// </summary>
        private Condominio _condominio;
        private DateTime _inizioPeriodo;
        private DateTime _finePeriodo;
        private bool _giorniInteresseDopoInizioInteressi;
        private DateTime? _inizioInteressi;
        private DateTime _dataElaborazione;
        private string _descrizione;
        private int _giorniInteresse;
        private decimal _tassoInteresse;
        private bool _sogliaMinimaAttiva;
        private decimal _sogliaMinima;

        public ElaborazioneInteressiPassivi()
        {
        }

        /// <summary>
        /// Passes the XPO Session that loads and saves this object on to the TrackedEntity base.
        /// </summary>
        public ElaborazioneInteressiPassivi(Session session) : base(session)
        {
        }

        /// <summary>
        /// XPO pairs the two ends of an association by this exact string, so renaming it on one
        /// side only breaks the relation to Condominio.
        /// </summary>
        [Association("Condominio-ElaborazioneInteressiPassivi")]
        [DevExpress.Xpo.DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }

        /// <summary>
        /// The value passes through StripTimeConverter between property and column, so the stored
        /// value need not equal what was assigned. FinePeriodo uses the same converter;
        /// DataElaborazione and InizioInteressi do not.
        /// </summary>
        [DevExpress.Xpo.DisplayName("InizioPeriodo")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime InizioPeriodo
        {
            get { return _inizioPeriodo; }
            set { SetPropertyValue(nameof(InizioPeriodo), ref _inizioPeriodo, value); }
        }

        [DevExpress.Xpo.DisplayName("FinePeriodo")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime FinePeriodo
        {
            get { return _finePeriodo; }
            set { SetPropertyValue(nameof(FinePeriodo), ref _finePeriodo, value); }
        }

        [DevExpress.Xpo.DisplayName("GiorniInteresseDopoInizioInteressi")]
        public bool GiorniInteresseDopoInizioInteressi
        {
            get { return _giorniInteresseDopoInizioInteressi; }
            set { SetPropertyValue(nameof(GiorniInteresseDopoInizioInteressi), ref _giorniInteresseDopoInizioInteressi, value); }
        }

        /// <summary>
        /// Nullable, unlike the period bounds: null means no InizioInteressi is stored. The class
        /// has no logic tying it to GiorniInteresseDopoInizioInteressi.
        /// </summary>
        [DevExpress.Xpo.DisplayName("InizioInteressi")]
        public DateTime? InizioInteressi
        {
            get { return _inizioInteressi; }
            set { SetPropertyValue(nameof(InizioInteressi), ref _inizioInteressi, value); }
        }

        [DevExpress.Xpo.DisplayName("DataElaborazione")]
        public DateTime DataElaborazione
        {
            get { return _dataElaborazione; }
            set { SetPropertyValue(nameof(DataElaborazione), ref _dataElaborazione, value); }
        }

        /// <summary>
        /// Unlimited size maps the column to unbounded text instead of XPO's default string length.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [DevExpress.Xpo.DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [DevExpress.Xpo.DisplayName("GiorniInteresse")]
        public int GiorniInteresse
        {
            get { return _giorniInteresse; }
            set { SetPropertyValue(nameof(GiorniInteresse), ref _giorniInteresse, value); }
        }

        /// <summary>
        /// Stored as given; nothing in this class or its validator constrains its sign or scale.
        /// </summary>
        [DevExpress.Xpo.DisplayName("TassoInteresse")]
        public decimal TassoInteresse
        {
            get { return _tassoInteresse; }
            set { SetPropertyValue(nameof(TassoInteresse), ref _tassoInteresse, value); }
        }

        /// <summary>
        /// The flag and SogliaMinima are separate columns, so turning the flag off leaves the
        /// threshold amount stored.
        /// </summary>
        [DevExpress.Xpo.DisplayName("SogliaMinimaAttiva")]
        public bool SogliaMinimaAttiva
        {
            get { return _sogliaMinimaAttiva; }
            set { SetPropertyValue(nameof(SogliaMinimaAttiva), ref _sogliaMinimaAttiva, value); }
        }

        [DevExpress.Xpo.DisplayName("SogliaMinima")]
        public decimal SogliaMinima
        {
            get { return _sogliaMinima; }
            set { SetPropertyValue(nameof(SogliaMinima), ref _sogliaMinima, value); }
        }

        /// <summary>
        /// Aggregated makes the rows part of this object for saving and deletion. DeleteOnRemove
        /// deletes a row when it is removed from the collection, instead of only unlinking it. The
        /// association name matches InteressiPassiviIntestatario.Elaborazione, which is how XPO
        /// keeps both ends in step.
        /// </summary>
        [Aggregated]
        [Association("ElaborazioneInteressiPassivi-InteressiPassiviIntestatario")]
        [DeleteOnRemove]
        public XPCollection<InteressiPassiviIntestatario> InteressiPassiviIntestatari
        {
            // Adding a row to this collection sets the row's Elaborazione, and setting
            // Elaborazione on a row adds it here.
            get { return GetCollection<InteressiPassiviIntestatario>(nameof(InteressiPassiviIntestatari)); }
        }
    }

    public class InteressiPassiviIntestatarioValidator : FluentValidation.AbstractValidator<InteressiPassiviIntestatario>
    {
        public InteressiPassiviIntestatarioValidator()
        {
            
        }
    }

    /// <summary>
    /// One row per IntestatarioUnitaImmobiliare within a parent ElaborazioneInteressiPassivi,
    /// carrying the Importo attributed to it.
    /// </summary>
    [FluentValidation.Attributes.Validator(typeof(InteressiPassiviIntestatarioValidator))]
    public class InteressiPassiviIntestatario : TormeRa.Common.TrackedEntity<Guid>
    {
        private ElaborazioneInteressiPassivi _elaborazione;
        private IntestatarioUnitaImmobiliare _intestatario;
        private string _descrizione;
        private decimal _importo;

        public InteressiPassiviIntestatario()
        {
        }

        public InteressiPassiviIntestatario(Session session) : base(session)
        {
        }

        /// <summary>
        /// Back reference for the aggregated collection; it must keep the same association name as
        /// InteressiPassiviIntestatari.
        /// </summary>
        [Association("ElaborazioneInteressiPassivi-InteressiPassiviIntestatario")]
        [DevExpress.Xpo.DisplayName("Elaborazione")]
        public ElaborazioneInteressiPassivi Elaborazione
        {
            get { return _elaborazione; }
            set { SetPropertyValue(nameof(Elaborazione), ref _elaborazione, value); }
        }

        [Association("IntestatarioUnitaImmobiliare-InteressiPassiviIntestatario")]
        [DevExpress.Xpo.DisplayName("Intestatario")]
        public IntestatarioUnitaImmobiliare Intestatario
        {
            get { return _intestatario; }
            set { SetPropertyValue(nameof(Intestatario), ref _intestatario, value); }
        }

        /// <summary>
        /// Has no Size attribute, so it uses XPO's default string length, unlike the parent's
        /// unlimited Descrizione.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [DevExpress.Xpo.DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }
    }
}
