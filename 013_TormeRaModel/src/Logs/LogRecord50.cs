/*
 * XPO-persisted type 50 detail of a MAV send log, stored in the shared LogInviiMavDettaglio table
 * through ParentTable mapping. Besides the common Filler1 and NumeroProgressivo, it holds two
 * 60-character debt reference lines and a filler up to position 120. It links to its LogInviiMav
 * through the "LogInviiMav-Record50" association.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Logs
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord50 : LogInviiMavDettaglio
    {
        private string _filler1;
        private int _numeroProgressivo;
        private string _riferimentiAlDebito1;
        private string _riferimentiAlDebito2;
        private string _filler91To120;
        private LogInviiMav _logInvioMav;

        public LogRecord50()
            : base()
        {
        }

        /// <summary>
        /// Binds the record to the given XPO session by passing it to the base constructor.
        /// </summary>
        public LogRecord50(Session session)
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

        [DisplayName("NumeroProgressivo")]
        public int NumeroProgressivo
        {
            get { return _numeroProgressivo; }
            set { SetPropertyValue(nameof(NumeroProgressivo), ref _numeroProgressivo, value); }
        }

        /// <summary>
        /// This is the first of two 60-character debt reference lines; RiferimentiAlDebito2 holds
        /// the second.
        /// </summary>
        [DisplayName("RiferimentiAlDebito1")]
        [Size(60)]
        public string RiferimentiAlDebito1
        {
            get { return _riferimentiAlDebito1; }
            set { SetPropertyValue(nameof(RiferimentiAlDebito1), ref _riferimentiAlDebito1, value); }
        }

        [DisplayName("RiferimentiAlDebito2")]
        [Size(60)]
        public string RiferimentiAlDebito2
        {
            get { return _riferimentiAlDebito2; }
            set { SetPropertyValue(nameof(RiferimentiAlDebito2), ref _riferimentiAlDebito2, value); }
        }

        /// <summary>
        /// Positions 91 through 120 are 30 characters, which matches Size(30).
        /// </summary>
        [DisplayName("Filler91To120")]
        [Size(30)]
        public string Filler91To120
        {
            get { return _filler91To120; }
            set { SetPropertyValue(nameof(Filler91To120), ref _filler91To120, value); }
        }

        /// <summary>
        /// Paired by XPO with the collection on LogInviiMav that carries the same association name.
        /// </summary>
        [Association("LogInviiMav-Record50")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }
    }
}
