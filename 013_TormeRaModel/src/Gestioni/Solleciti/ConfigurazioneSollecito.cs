/*
 * Holds one condominium's payment-reminder settings as an XPO entity with tracked changes: due-day
 * offset, number of instalments, period, minimum threshold, active flag, delivery options with and
 * without PEC, and an inclusion mode. Every setter goes through SetPropertyValue so XPO records
 * each change. GetDataUltimaEsecuzione derives the last run from the next one when none is stored.
 * SerializeObject flattens part of the settings into name:value text, and it reads Studio.Id,
 * which RestoreStudio can fill from the Condominio when Studio is missing.
 */
using System;
using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;
using TormeRa.Common.Enums;
using FluentValidation;
using FluentValidation.Attributes;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.Gestioni.Solleciti
{
    /// <summary>
    /// The Validator attribute ties the class to ConfigurazioneSollecitoValidator, so
    /// FluentValidation's attribute-based factory resolves that validator for it.
    /// </summary>
    [Validator(typeof(ConfigurazioneSollecitoValidator))]
    public class ConfigurazioneSollecito : TrackedEntity<Guid>
    {
        /// <summary>
        /// Builds comma-separated name:value pairs in a fixed order, taking the names from nameof
        /// so that renames carry through. Condominio and Studio must both be set, because their Id
        /// is read directly. The inclusion mode is written as its integer value, and the dates and
        /// the decimal use the current culture's formatting. DataUltimaEsecuzione, the two PEC
        /// options, InviaCopiaProprietario and AggiungiEstrattoConto are not written.
        /// </summary>
        public string SerializeObject()
        {
            return
                $"{nameof(GiorniScadenza)}:{GiorniScadenza}," +
                $"{nameof(NumeroRate)}:{NumeroRate},"+
                $"{nameof(Periodo)}:{Periodo}," +

                $"{nameof(DataProssimaEsecuzione)}:{DataProssimaEsecuzione}," +
                $"{nameof(SogliaMinima)}:{SogliaMinima}," +

                $"{nameof(Attiva)}:{Attiva}," +
                $"{nameof(Id)}:{Id}," +
                $"{nameof(Condominio)}:{Condominio.Id}," +
                $"{nameof(Studio)}:{Studio.Id}," +
                $"{nameof(ModalitaInclusioneSollecito)}:{(int)ModalitaInclusioneSollecito}";

        }

        /// <summary>
        /// Fills Studio only when it is empty, by copying the condominium's studio, and keeps any
        /// existing Studio. Condominio must be set whenever Studio is null, or the read of
        /// Condominio.Studio throws.
        /// </summary>
        public void RestoreStudio()
        {
            if (Studio == null)
                Studio = Condominio.Studio;
        }

        /// <summary>
        /// When no last run is stored, it returns one due period before the next run: a next run on
        /// day 30 with GiorniScadenza 10 gives day 20. A stored DataUltimaEsecuzione is returned as
        /// it is, without being compared with the next run.
        /// </summary>
        public DateTime GetDataUltimaEsecuzione()
        {
            if (!this.DataUltimaEsecuzione.HasValue)
                return this.DataProssimaEsecuzione.AddDays(-GiorniScadenza);
            else
                return this.DataUltimaEsecuzione.Value;
        }


        public ConfigurazioneSollecito() : base()
        {
        }

        /// <summary>
        /// Binds the new object to the given XPO Session; the parameterless overload above calls
        /// the base constructor without one.
        /// </summary>
        public ConfigurazioneSollecito(Session session) : base(session)
        {
        }

        /// <summary>
        /// Number of days that GetDataUltimaEsecuzione subtracts from DataProssimaEsecuzione when
        /// no last run is recorded.
        /// </summary>
        private int _giorniScadenza;
        [DisplayName("Giorni Scadenza")]
        public int GiorniScadenza
        {
            get
            {
                return _giorniScadenza;
            }
            set
            {
                // The string passed to SetPropertyValue must match the property name, because XPO
                // uses it for change tracking and notification. Every setter in these classes
                // follows this pattern.
                SetPropertyValue("GiorniScadenza", ref _giorniScadenza, value);
            }
        }
        private int _numeroRate;
        [DisplayName("Numero Rate")]
        public int NumeroRate
        {
            get
            {
                return _numeroRate;
            }
            set
            {
                SetPropertyValue("NumeroRate", ref _numeroRate, value);
            }
        }
        private int _periodo;
        [DisplayName("Periodo")]
        public int Periodo
        {
            get
            {
                return _periodo;
            }
            set
            {
                SetPropertyValue("Periodo", ref _periodo, value);
            }
        }
        private DateTime _dataProssimaEsecuzione;
        [DisplayName("DataProssimaEsecuzione")]

        public DateTime DataProssimaEsecuzione
        {
            get
            {
                return _dataProssimaEsecuzione;
            }
            set
            {
                SetPropertyValue("DataProssimaEsecuzione", ref _dataProssimaEsecuzione, value);
            }
        }

        /// <summary>
        /// Nullable, so a configuration with no recorded run has no value here, and
        /// GetDataUltimaEsecuzione computes one instead.
        /// </summary>
        private DateTime? _dataUltimaEsecuzione;
        [DisplayName("DataUltimaEsecuzione")]
        public DateTime? DataUltimaEsecuzione
        {
            get
            {
                return _dataUltimaEsecuzione;
            }
            set
            {
                SetPropertyValue("DataUltimaEsecuzione", ref _dataUltimaEsecuzione, value);
            }
        }

        private decimal _sogliaMinima;
        [DisplayName("Soglia Minima")]

        public decimal SogliaMinima
        {
            get
            {
                return _sogliaMinima;
            }
            set
            {
                SetPropertyValue("SogliaMinima", ref _sogliaMinima, value);
            }
        }
        private bool _attiva;
        [DisplayName("Attiva")]
        public bool Attiva
        {
            get
            {
                return _attiva;
            }
            set
            {
                SetPropertyValue("Attiva", ref _attiva, value);
            }
        }
        
        private Condominio _condominio;
        /// <summary>
        /// The association name must match the one on the Condominio side so that XPO pairs the two
        /// ends. The same holds for the Studio association below.
        /// </summary>
        [Association("Condominio-ConfigurazioneSollecito"), DisplayName("Condominio")]
        public Condominio Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                SetPropertyValue("Condominio", ref _condominio, value);
            }
        }
        
        private StudioAmministratori _studio;
        [Association("StudioAmministratori-ConfigurazioneSollecito"), DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get
            {
                return _studio;
            }
            set
            {
                SetPropertyValue("Studio", ref _studio, value);
            }
        }

        private bool _inviaCopiaProprietario;
        [DisplayName("InviaCopiaProprietario")]
        public bool InviaCopiaProprietario
        {
            get
            {
                return _inviaCopiaProprietario;
            }
            set
            {
                SetPropertyValue("InviaCopiaProprietario", ref _inviaCopiaProprietario, value);
            }
        }

        private bool _aggiungiEstrattoConto;
        [DisplayName("Aggiungi Estratto Conto")]
        public bool AggiungiEstrattoConto
        {
            get
            {
                return _aggiungiEstrattoConto;
            }
            set
            {
                SetPropertyValue("AggiungiEstrattoConto", ref _aggiungiEstrattoConto, value);
            }
        }

        /// <summary>
        /// Nullable enum: null leaves the delivery option unset. The same applies to
        /// OpzioneSenzaPEC below.
        /// </summary>
        private DpSpedizione? _opzioneInvioPEC;
        [DisplayName("OpzioneInvioPEC")]
        public DpSpedizione? OpzioneInvioPEC
        {
            get
            {
                return _opzioneInvioPEC;
            }
            set
            {
                SetPropertyValue("OpzioneInvioPEC", ref _opzioneInvioPEC, value);
            }
        }

        private DpSpedizione? _opzioneSenzaPEC;
		[DisplayName("OpzioneSenzaPEC")]
		public DpSpedizione? OpzioneSenzaPEC
		{
            get
            {
                return _opzioneSenzaPEC;
            }
            set
            {
                SetPropertyValue("OpzioneSenzaPEC", ref _opzioneSenzaPEC, value);
            }
        }

        private ModalitaInclusioneSollecito _modalitaInclusioneSollecito;
        /// <summary>
        /// Nullable(false) makes XPO create this column as NOT NULL. SerializeObject writes this
        /// value as an int.
        /// </summary>
        [DisplayName("ModalitaInclusioneSollecito"), Nullable(false)]
        public ModalitaInclusioneSollecito ModalitaInclusioneSollecito
        {
            get
            {
                return _modalitaInclusioneSollecito;
            }
            set
            {
                SetPropertyValue("ModalitaInclusioneSollecito", ref _modalitaInclusioneSollecito, value);
            }
        }
    }

    /// <summary>
    /// Declares no rules, so FluentValidation accepts any instance. It is the type named by the
    /// Validator attribute on the entity.
    /// </summary>
    public class ConfigurazioneSollecitoValidator : AbstractValidator<ConfigurazioneSollecito>
    {
        public ConfigurazioneSollecitoValidator()
        {
        }
    }
}
