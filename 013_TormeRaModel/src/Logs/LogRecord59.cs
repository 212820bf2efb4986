/*
 * XPO-persisted type 59 detail of a MAV send log, stored in the shared LogInviiMavDettaglio table
 * through ParentTable mapping. Like type 50, it holds two 60-character debt reference lines. It
 * adds an integer Riga and declares no filler. It links to its LogInviiMav through the
 * "LogInviiMav-Record59" association.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Logs
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord59 : LogInviiMavDettaglio
    {
        private string _filler1;
        private int _numeroProgressivo;
        private string _riferimentiAlDebito1;
        private string _riferimentiAlDebito2;
        private int _riga;
        private LogInviiMav _logInvioMav;

        public LogRecord59()
            : base()
        {
        }

        /// <summary>
        /// Binds the record to the given XPO session by passing it to the base constructor.
        /// </summary>
        public LogRecord59(Session session)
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
        /// Unlike most sibling record types, this one has no trailing filler field; Riga is an
        /// extra integer column with no Size or column range.
        /// </summary>
        [DisplayName("Riga")]
        public int Riga
        {
            get { return _riga; }
            set { SetPropertyValue(nameof(Riga), ref _riga, value); }
        }

        /// <summary>
        /// Paired by XPO with the collection on LogInviiMav that carries the same association name.
        /// </summary>
        [Association("LogInviiMav-Record59")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }
    }
}
