/*
 * XPO-persisted type 10 detail of a MAV send log, laid out as a fixed-width text record. Filler
 * names give 1-based column ranges, and Size attributes give the matching lengths. Because of
 * ParentTable mapping, the record lives in the table of its LogInviiMavDettaglio base together
 * with the other record types. Every setter goes through SetPropertyValue so XPO tracks the
 * change. The record belongs to one LogInviiMav through the "LogInviiMav-Record10" association.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Logs
{
    /// <summary>
    /// With ParentTable mapping, a property added here becomes a column of the shared base table,
    /// and that column stays empty on rows of the other record types.
    /// </summary>
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord10 : LogInviiMavDettaglio
    {
        #region Campi 

        private string _filler1;
        private int _numeroProgressivo;
        /// <summary>
        /// The creation date is kept as raw text, while the value date below is held as a nullable
        /// DateTime.
        /// </summary>
        private string _dataCreazione;
        private DateTime? _dataValutaDestinatario;
        private string _filler23to28;
        private string _causale;
        [DisplayName("Importo")]
        [Size(13)]
        private decimal _importo;
        private string _segno;
        private string _divisa;
        private string _filler49;
        private string _riferimento;
        private string _filler70to79;
        private string _numeroContoMovimentato;
        private string _filler92to120;
        private LogInviiMav _logInvioMav;

        #endregion

        #region Constructors

        public LogRecord10()
            : base()
        {
        }

        /// <summary>
        /// Session overload used by XPO: the record is created in that session and later saved
        /// through it.
        /// </summary>
        public LogRecord10(Session session)
            : base(session)
        {
        }

        #endregion

        #region Properties

        [DisplayName("Filler1")]
        [Size(1)]
        public string Filler1
        {
            get { return _filler1; }
            set { SetPropertyValue(nameof(Filler1), ref _filler1, value); }
        }

        [DisplayName("NumeroProgressivo")]
        public int NumeroProgressivo
        {
            get { return _numeroProgressivo; }
            set { SetPropertyValue(nameof(NumeroProgressivo), ref _numeroProgressivo, value); }
        }

        [DisplayName("DataCreazione")]
        public string DataCreazione
        {
            get { return _dataCreazione; }
            set { SetPropertyValue(nameof(DataCreazione), ref _dataCreazione, value); }
        }

        /// <summary>
        /// Nullable, so a record can be stored without a value date instead of defaulting to
        /// DateTime.MinValue.
        /// </summary>
        [DisplayName("DataValutaDestinatario")]
        [Nullable(true)]
        public DateTime? DataValutaDestinatario
        {
            get { return _dataValutaDestinatario; }
            set { SetPropertyValue(nameof(DataValutaDestinatario), ref _dataValutaDestinatario, value); }
        }

        /// <summary>
        /// Positions 23 through 28 make six characters, which matches Size(6).
        /// </summary>
        [DisplayName("Filler23to28")]
        [Size(6)]
        public string Filler23to28
        {
            get { return _filler23to28; }
            set { SetPropertyValue(nameof(Filler23to28), ref _filler23to28, value); }
        }

        [DisplayName("Causale")]
        [Size(5)]
        public string Causale
        {
            get { return _causale; }
            set { SetPropertyValue(nameof(Causale), ref _causale, value); }
        }

        /// <summary>
        /// The sign is not part of this decimal; it is held apart in the one-character Segno
        /// property.
        /// </summary>
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        [DisplayName("Segno")]
        [Size(1)]
        public string Segno
        {
            get { return _segno; }
            set { SetPropertyValue(nameof(Segno), ref _segno, value); }
        }

        [DisplayName("Divisa")]
        [Size(1)]
        public string Divisa
        {
            get { return _divisa; }
            set { SetPropertyValue(nameof(Divisa), ref _divisa, value); }
        }

        [DisplayName("Filler49")]
        [Size(9)]
        public string Filler49
        {
            get { return _filler49; }
            set { SetPropertyValue(nameof(Filler49), ref _filler49, value); }
        }

        [DisplayName("Riferimento")]
        [Size(12)]
        public string Riferimento
        {
            get { return _riferimento; }
            set { SetPropertyValue(nameof(Riferimento), ref _riferimento, value); }
        }

        /// <summary>
        /// Positions 70 through 79 are ten characters, which matches Size(10).
        /// </summary>
        [DisplayName("Filler70to79")]
        [Size(10)]
        public string Filler70to79
        {
            get { return _filler70to79; }
            set { SetPropertyValue(nameof(Filler70to79), ref _filler70to79, value); }
        }

        [DisplayName("NumeroContoMovimentato")]
        [Size(12)]
        public string NumeroContoMovimentato
        {
            get { return _numeroContoMovimentato; }
            set { SetPropertyValue(nameof(NumeroContoMovimentato), ref _numeroContoMovimentato, value); }
        }

        /// <summary>
        /// Positions 92 through 120 are 29 characters, which matches Size(29).
        /// </summary>
        [DisplayName("Filler92to120")]
        [Size(29)]
        public string Filler92to120
        {
            get { return _filler92to120; }
            set { SetPropertyValue(nameof(Filler92to120), ref _filler92to120, value); }
        }

        /// <summary>
        /// XPO pairs this reference with the collection that has the same association name, and
        /// setting it is what links the record to its send log.
        /// </summary>
        [Association("LogInviiMav-Record10")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }

        #endregion
    }
}
