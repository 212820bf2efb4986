/*
 * XPO-persisted EF detail of a MAV send log, stored in the shared LogInviiMavDettaglio table
 * through ParentTable mapping. It holds the five-character SiaMittente and AbiRicevente codes, a
 * creation date, a 20-character support name and a six-character free field. It also holds counts
 * of dispositions and records, separate totals of negative and positive amounts, and a
 * one-character currency. It links to its LogInviiMav through the "LogInviiMav-RecordEF"
 * association, and every setter goes through SetPropertyValue.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Logs
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecordEF : LogInviiMavDettaglio
    {
        private string _filler1;
        private string _siaMittente;
        private string _abiRicevente;
        /// <summary>
        /// Stored as a DateTime here, while LogRecord10 keeps its DataCreazione as text.
        /// </summary>
        private DateTime _dataCreazione;
        private string _nomeSupporto;
        private string _campoADisposizione;
        private int _numeroDisposizioni;
        private decimal totImportiNegativi;
        private decimal _totImportiPositivi;
        private int _numeroRecord;
        private string _filler90To113;
        private string _divisa;
        private string _campoNonDisponibile;
        private LogInviiMav _logInvioMav;

        public LogRecordEF()
            : base()
        {
        }

        /// <summary>
        /// Binds the record to the given XPO session by passing it to the base constructor.
        /// </summary>
        public LogRecordEF(Session session)
            : base(session)
        {
        }

        [DisplayName("Filler1")]
        [Size(1)]
        public string Filler1
        {
            get { return _filler1; }
            set { SetPropertyValue(nameof(Filler1), ref _filler1, value); }
        }

        [DisplayName("SiaMittente")]
        [Size(5)]
        public string SiaMittente
        {
            get { return _siaMittente; }
            set { SetPropertyValue(nameof(SiaMittente), ref _siaMittente, value); }
        }

        [DisplayName("AbiRicevente")]
        [Size(5)]
        public string AbiRicevente
        {
            get { return _abiRicevente; }
            set { SetPropertyValue(nameof(AbiRicevente), ref _abiRicevente, value); }
        }

        [DisplayName("DataCreazione")]
        public DateTime DataCreazione
        {
            get { return _dataCreazione; }
            set { SetPropertyValue(nameof(DataCreazione), ref _dataCreazione, value); }
        }

        [DisplayName("NomeSupporto")]
        [Size(20)]
        public string NomeSupporto
        {
            get { return _nomeSupporto; }
            set { SetPropertyValue(nameof(NomeSupporto), ref _nomeSupporto, value); }
        }

        [DisplayName("CampoADisposizione")]
        [Size(6)]
        public string CampoADisposizione
        {
            get { return _campoADisposizione; }
            set { SetPropertyValue(nameof(CampoADisposizione), ref _campoADisposizione, value); }
        }

        /// <summary>
        /// Count of dispositions, held apart from NumeroRecord below, which is a separate integer
        /// count.
        /// </summary>
        [DisplayName("NumeroDisposizioni")]
        public int NumeroDisposizioni
        {
            get { return _numeroDisposizioni; }
            set { SetPropertyValue(nameof(NumeroDisposizioni), ref _numeroDisposizioni, value); }
        }

        /// <summary>
        /// The negative and positive totals are kept in two separate non-nullable decimals, and no
        /// net figure is stored.
        /// </summary>
        [DisplayName("TotImportiNegativi")]
        public decimal TotImportiNegativi
        {
            get { return totImportiNegativi; }
            set { SetPropertyValue(nameof(TotImportiNegativi), ref totImportiNegativi, value); }
        }

        [DisplayName("TotImportiPositivi")]
        public decimal TotImportiPositivi
        {
            get { return _totImportiPositivi; }
            set { SetPropertyValue(nameof(TotImportiPositivi), ref _totImportiPositivi, value); }
        }

        [DisplayName("NumeroRecord")]
        public int NumeroRecord
        {
            get { return _numeroRecord; }
            set { SetPropertyValue(nameof(NumeroRecord), ref _numeroRecord, value); }
        }

        /// <summary>
        /// Positions 90 through 113 are 24 characters, which matches Size(24). The one-character
        /// Divisa and the six-character CampoNonDisponibile then take 113 + 1 + 6 up to position
        /// 120.
        /// </summary>
        [DisplayName("Filler90To113")]
        [Size(24)]
        public string Filler90To113
        {
            get { return _filler90To113; }
            set { SetPropertyValue(nameof(Filler90To113), ref _filler90To113, value); }
        }

        [DisplayName("Divisa")]
        [Size(1)]
        public string Divisa
        {
            get { return _divisa; }
            set { SetPropertyValue(nameof(Divisa), ref _divisa, value); }
        }

        [DisplayName("CampoNonDisponibile")]
        [Size(6)]
        public string CampoNonDisponibile
        {
            get { return _campoNonDisponibile; }
            set { SetPropertyValue(nameof(CampoNonDisponibile), ref _campoNonDisponibile, value); }
        }

        /// <summary>
        /// Paired by XPO with the collection on LogInviiMav that carries the same association name.
        /// </summary>
        [Association("LogInviiMav-RecordEF")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }
    }
}
