/*
 * XPO-persisted type 40 detail of a MAV send log, stored in the shared LogInviiMavDettaglio table
 * through ParentTable mapping. It holds the debtor's address as fixed-width text: street (30),
 * postcode (5), town with province abbreviation (25), address completion (28) and country code
 * (2), followed by a filler up to position 120. It links to its LogInviiMav through the
 * "LogInviiMav-Record40" association, and every setter goes through SetPropertyValue.
 */
using TormeRa.Common;
using DevExpress.Xpo;

namespace TormeRa.Model.Logs
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord40 : LogInviiMavDettaglio
    {
        private string _filler1;
        private int _numeroProgressivo;
        private string _indirizzo;
        private string _cap;
        private string _comuneSiglaProvincia;
        private string _completamentoIndirizzo;
        private string _codicePaese;
        private string _filler101To120;
        private LogInviiMav _logInvioMav;

        public LogRecord40()
            : base()
        {
        }

        /// <summary>
        /// Binds the record to the given XPO session by passing it to the base constructor.
        /// </summary>
        public LogRecord40(Session session)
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
        /// The street line is capped at 30 characters by Size(30).
        /// </summary>
        [DisplayName("Divisa")]
        [Size(30)]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { SetPropertyValue(nameof(Indirizzo), ref _indirizzo, value); }
        }

        /// <summary>
        /// Five characters, the length of an Italian postal code.
        /// </summary>
        [DisplayName("Cap")]
        [Size(5)]
        public string Cap
        {
            get { return _cap; }
            set { SetPropertyValue(nameof(Cap), ref _cap, value); }
        }

        /// <summary>
        /// The town and the province abbreviation share this one 25-character field, so they are
        /// not stored as separate values.
        /// </summary>
        [DisplayName("ComuneSiglaProvincia")]
        [Size(25)]
        public string ComuneSiglaProvincia
        {
            get { return _comuneSiglaProvincia; }
            set { SetPropertyValue(nameof(ComuneSiglaProvincia), ref _comuneSiglaProvincia, value); }
        }

        [DisplayName("CompletamentoIndirizzo")]
        [Size(28)]
        public string CompletamentoIndirizzo
        {
            get { return _completamentoIndirizzo; }
            set { SetPropertyValue(nameof(CompletamentoIndirizzo), ref _completamentoIndirizzo, value); }
        }

        [DisplayName("CodicePaese")]
        [Size(2)]
        public string CodicePaese
        {
            get { return _codicePaese; }
            set { SetPropertyValue(nameof(CodicePaese), ref _codicePaese, value); }
        }

        /// <summary>
        /// Positions 101 through 120 are 20 characters, which matches Size(20).
        /// </summary>
        [DisplayName("Filler101To120 ")]
        [Size(20)]
        public string Filler101To120
        {
            get { return _filler101To120; }
            set { SetPropertyValue(nameof(Filler101To120), ref _filler101To120, value); }
        }

        /// <summary>
        /// Paired by XPO with the collection on LogInviiMav that carries the same association name.
        /// </summary>
        [Association("LogInviiMav-Record40")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }
    }
}
