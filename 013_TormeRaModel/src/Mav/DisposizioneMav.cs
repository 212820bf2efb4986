/*
 * Persists one MAV payment order as an XPO object: the linked InvioMav and Soggetto, amount, due
 * date, debt description, state, outcome date, and the bulletin and barcode codes. Setters go
 * through SetPropertyValue so XPO tracks each change, and AfterConstruction puts every newly
 * created order in state Preparato. BollettinoGenerato works out from CodiceBollettino whether a
 * positive 17-character numeric code is present. Instalments and LogRecord14 entries are
 * aggregated children that are deleted with the order. Versamenti are only associated, and
 * OnDeleting passes them to RimuoviRelazione before the base delete runs.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using TormeRa.Common.ValueConverters;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Gestioni.Versamenti;
using TormeRa.Common.Attributes;
using TormeRa.Model.Logs;
using TormeRa.Common.Extensions;

namespace TormeRa.Model.Mav
{
    [Validator(typeof(DisposizioneMavValidator))]
    public class DisposizioneMav : TrackedEntity<Guid>
    {
        #region Fields

        /// <summary>
        /// These backing fields are written only through SetPropertyValue in the property setters
        /// below, so XPO sees every change and can persist it.
        /// </summary>
        private InvioMav _invioMav;
        private Soggetto _soggetto;
        private string _codice;
        private decimal _importo;
        private DateTime _dataScadenza;
        private string _descrizioneDelDebito;
        private StatoMav _stato;
        private DateTime? _dataEsito;
        private decimal _importoMovimentoContabile;
        private long? _progressivo;
        private string _codiceBollettino;
        private string _codiceBarre;
        private string _valoreCodiceBarre;
        private string _IdOperazione;

        #endregion

        #region ModelProperties

        /// <summary>
        /// XPO links this reference to the other end declared under the same association name, so
        /// the name string must match on both sides.
        /// </summary>
        [Association("InvioMav-DisposizioneMav"), DisplayName("InvioMav")]
        public InvioMav InvioMav
        {
            get
            {
                return _invioMav;
            }
            set
            {
                SetPropertyValue(nameof(InvioMav), ref _invioMav, value);
            }
        }


        [Association("Soggetto-DisposizioneMav"), DisplayName("Soggetto")]
        public Soggetto Soggetto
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

        [Size(15), DisplayName("Codice")]
        public string Codice
        {
            get
            {
                return _codice;
            }
            set
            {
                SetPropertyValue(nameof(Codice), ref _codice, value);
            }
        }

        [DisplayName("Importo")]
        public decimal Importo
        {
            get
            {
                return _importo;
            }
            set
            {
                SetPropertyValue(nameof(Importo), ref _importo, value);
            }
        }


        [DisplayName("DataScadenza"), ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataScadenza
        {
            get
            {
                return _dataScadenza;
            }
            set
            {
                SetPropertyValue(nameof(DataScadenza), ref _dataScadenza, value);
            }
        }

        [Size(2200), DisplayName("DescrizioneDelDebito")]
        public string DescrizioneDelDebito
        {
            get
            {
                return _descrizioneDelDebito;
            }
            set
            {
                SetPropertyValue(nameof(DescrizioneDelDebito), ref _descrizioneDelDebito, value);
            }
        }

        [DisplayName("Stato")]
        public StatoMav Stato
        {
            get
            {
                return _stato;
            }
            set
            {
                SetPropertyValue(nameof(Stato), ref _stato, value);
            }
        }

        /// <summary>
        /// Nullable, so an order that has no outcome yet can be stored without a date.
        /// </summary>
        [DisplayName("DataEsito")]
        public DateTime? DataEsito
        {
            get
            {
                return _dataEsito;
            }
            set
            {
                SetPropertyValue(nameof(DataEsito), ref _dataEsito, value);
            }
        }

        [DisplayName("ImportoMovimentoContabile")]
        public decimal ImportoMovimentoContabile
        {
            get
            {
                return _importoMovimentoContabile;
            }
            set
            {
                SetPropertyValue(nameof(ImportoMovimentoContabile), ref _importoMovimentoContabile, value);
            }
        }

        [DisplayName("Progressivo")]
        public long? Progressivo
        {
            get
            {
                return _progressivo;
            }
            set
            {
                SetPropertyValue(nameof(Progressivo), ref _progressivo, value);
            }
        }

        /// <summary>
        /// Size(17) matches the exact length that BollettinoGenerato requires of this code.
        /// </summary>
        [Size(17), DisplayName("CodiceBollettino")]
        public string CodiceBollettino
        {
            get
            {
                return _codiceBollettino;
            }
            set
            {
                SetPropertyValue(nameof(CodiceBollettino), ref _codiceBollettino, value);
            }
        }

        [Size(255), DisplayName("CodiceBarre")]
        public string CodiceBarre
        {
            get
            {
                return _codiceBarre;
            }
            set
            {
                SetPropertyValue(nameof(CodiceBarre), ref _codiceBarre, value);
            }
        }

        [Size(255), DisplayName("ValoreCodiceBarre")]
        public string ValoreCodiceBarre
        {
            get
            {
                return _valoreCodiceBarre;
            }
            set
            {
                SetPropertyValue(nameof(ValoreCodiceBarre), ref _valoreCodiceBarre, value);
            }
        }

        [Size(255), DisplayName("Id operazione")]
        public string IdOperazione {
            get {
                return _IdOperazione;
            }
            set {
                // The incoming value is passed through SafeSubstring(255) before it is stored, so
                // it fits the Size(255) column.
                value = value.SafeSubstring(255);
                SetPropertyValue(nameof(IdOperazione), ref _IdOperazione, value);
            }
        }

        #endregion

        /// <summary>
        /// True only when CodiceBollettino is non-empty, converts to an Int64 greater than 0 and is
        /// exactly 17 characters long. For example, "00000000000000042" gives 42 &gt; 0 with length
        /// 17, so true. "12345" converts but fails the length test. Letters make Convert.ToInt64
        /// throw FormatException, and a number too large for Int64 throws OverflowException; the
        /// catch turns both into false.
        /// </summary>
        public virtual bool BollettinoGenerato
        {
            get
            {
                try
                {
                    var valore = CodiceBollettino;

                    return !string.IsNullOrEmpty(valore) && Convert.ToInt64(valore) > 0 && valore.Length == 17;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Aggregated makes the instalments part of the order, so XPO deletes them with it.
        /// DeleteOnRemove also deletes an instalment that is removed from this collection.
        /// </summary>
        [Aggregated, Association("DisposizioneMav-RataDisposizioneMav"), DeleteOnRemove]
        public XPCollection<RataDisposizioneMav> RateDisposizione
        {
            get
            {
                return GetCollection<RataDisposizioneMav>(nameof(RateDisposizione));
            }
        } 

        /// <summary>
        /// This association is not aggregated, so XPO does not delete the payments along with the
        /// order; OnDeleting deals with this collection instead.
        /// </summary>
        [Association("DisposizioneMav-Versamento")]
        public XPCollection<Versamento> Versamenti
        {
            get
            {
                return GetCollection<Versamento>(nameof(Versamenti));
            }
        }


        /// <summary>
        /// Aggregated, so these log entries are deleted together with the order.
        /// </summary>
        [Aggregated, Association("DisposizioneMav-Record14"), DisplayName("LogRecord14")]
        public XPCollection<LogRecord14> LogRecord14
        {
            get
            {
                return GetCollection<LogRecord14>(nameof(LogRecord14));
            }
        }

        #region Costructors

        /// <summary>
        /// XPO needs the Session overload to create or load the object inside a session.
        /// </summary>
        public DisposizioneMav() : base() { }
        public DisposizioneMav(Session session) : base(session) { }

        #endregion

        /// <summary>
        /// Versamenti is handed to RimuoviRelazione before the base deletion runs. The aggregated
        /// collections need no such step, because XPO deletes them with the order.
        /// </summary>
        protected override void OnDeleting()
        {
            RimuoviRelazione(Versamenti);
            base.OnDeleting();
        }



        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for ones loaded from the
        /// database, so the Preparato default never overwrites a stored state.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Stato = StatoMav.Preparato;
        }
    }

    /// <summary>
    /// Declares no rules, so the Validator attribute on DisposizioneMav adds no constraints.
    /// </summary>
    public class DisposizioneMavValidator : AbstractValidator<DisposizioneMav> { }
}
