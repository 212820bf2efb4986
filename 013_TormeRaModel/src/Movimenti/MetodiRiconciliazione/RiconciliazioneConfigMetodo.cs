/*
 * Describes one reconciliation method inside a RiconciliazioneConfig. It records whether the
 * method is active, the search type, a day interval and its type, the insertion mode, and limits
 * on movements and solutions. Every setting is a non-nullable column, and the class holds no
 * logic, so values are stored exactly as given.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Movimenti.MetodiRiconciliazione
{
    [Validator(typeof(RiconciliazioneConfigMetodoValidator))]
    public class RiconciliazioneConfigMetodo : TrackedEntity<System.Guid>
    {
        //METODO DELLA CONFIGURAZIONE

        public RiconciliazioneConfigMetodo(){}

        public RiconciliazioneConfigMetodo(Session session) : base(session){}

        /// <summary>
        /// Nullable(false) makes XPO create the column as NOT NULL; the same holds for each setting
        /// below.
        /// </summary>
        [DisplayName("Attiva"), Nullable(false)]
        public bool Attiva
        {
            get => _Attiva;
            set => SetPropertyValue(nameof(Attiva), ref _Attiva, value);
        }
        bool _Attiva;

        [DisplayName("Tipo ricerca"), Nullable(false)]
        public TipoRicerca TipoRicerca
        {
            get => _tipoRicerca;
            set => SetPropertyValue(nameof(TipoRicerca), ref _tipoRicerca, value);
        }
        TipoRicerca _tipoRicerca;

        [DisplayName("Tipo intervallo giorni"), Nullable(false)]
        public TipoIntervalloGiorni TipoIntervallo
        {
            get => _tipoIntervallo;
            set => SetPropertyValue(nameof(TipoIntervallo), ref _tipoIntervallo, value);
        }
        TipoIntervalloGiorni _tipoIntervallo;

        /// <summary>
        /// Read together with TipoIntervallo. The int is stored without any range check in this
        /// class.
        /// </summary>
        [DisplayName("Giorni intervallo"), Nullable(false)]
        public int GiorniIntervallo
        {
            get => _giorniIntervallo;
            set => SetPropertyValue(nameof(GiorniIntervallo), ref _giorniIntervallo, value);
        }
        int _giorniIntervallo;

        [DisplayName("Modalità inserimento"), Nullable(false)]
        public ModalitaInserimento ModalitaInserimento
        {
            get => _modalitaInserimento;
            set => SetPropertyValue(nameof(ModalitaInserimento), ref _modalitaInserimento, value);
        }
        ModalitaInserimento _modalitaInserimento;

        /// <summary>
        /// NumeroMovimenti and MaxSoluzioni are plain counts, with no bounds enforced in this class
        /// or its validator.
        /// </summary>
        [DisplayName("Numero movimenti"), Nullable(false)]
        public int NumeroMovimenti
        {
            get => _numeroMovimenti;
            set => SetPropertyValue(nameof(NumeroMovimenti), ref _numeroMovimenti, value);
        }
        int _numeroMovimenti;

        [DisplayName("Max soluzioni"), Nullable(false)]
        public int MaxSoluzioni
        {
            get => _maxSoluzioni;
            set => SetPropertyValue(nameof(MaxSoluzioni), ref _maxSoluzioni, value);
        }
        int _maxSoluzioni;

        /// <summary>
        /// This association name matches Metodi on RiconciliazioneConfig, which lets XPO keep this
        /// reference and that collection in step.
        /// </summary>
        [DisplayName("Configurazione")]
        [Association("RiconciliazioneConfig-RiconciliazioneConfigMetodo")]
        public RiconciliazioneConfig Configurazione
        {
            get => _Configurazione;
            set => SetPropertyValue(nameof(Configurazione), ref _Configurazione, value);
        }
        RiconciliazioneConfig _Configurazione;
    }
    /// <summary>
    /// Declares no rules, so validation imposes nothing on these settings.
    /// </summary>
    public class RiconciliazioneConfigMetodoValidator : AbstractValidator<RiconciliazioneConfigMetodo>
    {
        public RiconciliazioneConfigMetodoValidator()
        {
        }
    }
}
