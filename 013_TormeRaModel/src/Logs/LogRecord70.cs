/*
 * XPO-persisted type 70 detail of a MAV send log, stored in the shared LogInviiMavDettaglio table
 * through ParentTable mapping. Apart from Filler1 and NumeroProgressivo, its whole content is one
 * 110-character filler. It links to its LogInviiMav through the "LogInviiMav-Record70"
 * association.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Logs
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord70 : LogInviiMavDettaglio
    {
        private string _filler1;
        private int _numeroProgressivo;
        private string _filler11To120;
        private LogInviiMav _logInvioMav;

        public LogRecord70()
            : base()
        {
        }

        /// <summary>
        /// Binds the record to the given XPO session by passing it to the base constructor.
        /// </summary>
        public LogRecord70(Session session)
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
        /// Positions 11 through 120 are 110 characters, which matches Size(110) and leaves
        /// positions 1 to 10 for the two fields above.
        /// </summary>
        [DisplayName("Filler11To120")]
        [Size(110)]
        public string Filler11To120
        {
            get { return _filler11To120; }
            set { SetPropertyValue(nameof(Filler11To120), ref _filler11To120, value); }
        }

        /// <summary>
        /// Paired by XPO with the collection on LogInviiMav that carries the same association name.
        /// </summary>
        [Association("LogInviiMav-Record70")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }
    }
}
