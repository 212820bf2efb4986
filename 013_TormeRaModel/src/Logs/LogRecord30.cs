/*
 * XPO-persisted type 30 detail of a MAV send log, stored in the shared LogInviiMavDettaglio table
 * through ParentTable mapping. It carries two 30-character debtor description lines and a
 * 16-character tax code, with fillers named after their column ranges. It links to its LogInviiMav
 * through the "LogInviiMav-Record30" association, and every setter goes through SetPropertyValue.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Logs
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord30 : LogInviiMavDettaglio
    {
        private string _filler1;
        private int _numeroProgressivo;
        private string _descrizioneDebitore1;
        private string _descrizioneDebitore2;
        private string _codiceFiscale;
        private string _filler87To120;
        private LogInviiMav _logInvioMav;

        public LogRecord30()
            : base()
        {
        }

        /// <summary>
        /// Binds the record to the given XPO session by passing it to the base constructor.
        /// </summary>
        public LogRecord30(Session session)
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
        /// This is the first of two 30-character description lines; DescrizioneDebitore2 holds the
        /// second.
        /// </summary>
        [DisplayName("DescrizioneDebitore1")]
        [Size(30)]
        public string DescrizioneDebitore1
        {
            get { return _descrizioneDebitore1; }
            set { SetPropertyValue(nameof(DescrizioneDebitore1), ref _descrizioneDebitore1, value); }
        }

        [DisplayName("DescrizioneDebitore2")]
        [Size(30)]
        public string DescrizioneDebitore2
        {
            get { return _descrizioneDebitore2; }
            set { SetPropertyValue(nameof(DescrizioneDebitore2), ref _descrizioneDebitore2, value); }
        }

        /// <summary>
        /// Sixteen characters, the length of an Italian personal tax code.
        /// </summary>
        [DisplayName("CodiceFiscale")]
        [Size(16)]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }
        }

        /// <summary>
        /// Positions 87 through 120 are 34 characters, which matches Size(34).
        /// </summary>
        [DisplayName("Filler87To120")]
        [Size(34)]
        public string Filler87To120
        {
            get { return _filler87To120; }
            set { SetPropertyValue(nameof(Filler87To120), ref _filler87To120, value); }
        }

        /// <summary>
        /// Paired by XPO with the collection on LogInviiMav that carries the same association name.
        /// </summary>
        [Association("LogInviiMav-Record30")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }
    }
}
