/*
 * XPO-persisted type 51 detail of a MAV send log, stored in the shared LogInviiMavDettaglio table
 * through ParentTable mapping. It holds a 10-character disposition number, a nullable long
 * identifier, a nullable amount, and a 12-character reference to a summary record. The value date
 * and the effective payment date are kept as six-character strings. It links to its LogInviiMav
 * through the "LogInviiMav-Record51" association, and every setter goes through SetPropertyValue.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Logs
{
    [MapInheritance(MapInheritanceType.ParentTable)]
    public class LogRecord51 : LogInviiMavDettaglio
    {
        private string _filler1;
        private int _numeroProgressivo;
        private string _numeroDisposizione;
        private string _filler21To74;
        private long? _codiceIdentificativoUnivoco;
        private decimal? _importo;
        private string _dataValutaString;
        private string _riferimentoRecordRiepilogativo;
        private string _dataEffettivaPagamentoString;
        private string _filler116To120;
        private LogInviiMav _logInvioMav;

        public LogRecord51()
            : base()
        {
        }

        /// <summary>
        /// Binds the record to the given XPO session by passing it to the base constructor.
        /// </summary>
        public LogRecord51(Session session)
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

        [DisplayName("NumeroDisposizione")]
        [Size(10)]
        public string NumeroDisposizione
        {
            get { return _numeroDisposizione; }
            set { SetPropertyValue(nameof(NumeroDisposizione), ref _numeroDisposizione, value); }
        }

        /// <summary>
        /// Positions 21 through 74 are 54 characters, which matches Size(54).
        /// </summary>
        [DisplayName("Filler21To74")]
        [Size(54)]
        public string Filler21To74
        {
            get { return _filler21To74; }
            set { SetPropertyValue(nameof(Filler21To74), ref _filler21To74, value); }
        }

        /// <summary>
        /// Nullable, so the column can hold no value instead of zero; readers must handle null.
        /// </summary>
        [DisplayName("CodiceIdentificativoUnivoco")]
        [Nullable(true)]
        public long? CodiceIdentificativoUnivoco
        {
            get { return _codiceIdentificativoUnivoco; }
            set { SetPropertyValue(nameof(CodiceIdentificativoUnivoco), ref _codiceIdentificativoUnivoco, value); }
        }

        /// <summary>
        /// Nullable here, while LogRecord10.Importo is a plain decimal, so code that sums amounts
        /// across record types must handle null.
        /// </summary>
        [DisplayName("Importo")]
        [Nullable(true)]
        public decimal? Importo
        {
            get { return _importo; }
            set { SetPropertyValue(nameof(Importo), ref _importo, value); }
        }

        /// <summary>
        /// The date stays as six characters of text rather than a DateTime, so converting it is
        /// left to the code that reads it.
        /// </summary>
        [DisplayName("DataValutaString")]
        [Size(6)]
        public string DataValutaString
        {
            get { return _dataValutaString; }
            set { SetPropertyValue(nameof(DataValutaString), ref _dataValutaString, value); }
        }

        [DisplayName("RiferimentoRecordRiepilogativo")]
        [Size(12)]
        public string RiferimentoRecordRiepilogativo
        {
            get { return _riferimentoRecordRiepilogativo; }
            set { SetPropertyValue(nameof(RiferimentoRecordRiepilogativo), ref _riferimentoRecordRiepilogativo, value); }
        }

        /// <summary>
        /// Uses the same six-character text form as DataValutaString.
        /// </summary>
        [DisplayName("DataEffettivaPagamentoString")]
        [Size(6)]
        public string DataEffettivaPagamentoString
        {
            get { return _dataEffettivaPagamentoString; }
            set { SetPropertyValue(nameof(DataEffettivaPagamentoString), ref _dataEffettivaPagamentoString, value); }
        }

        /// <summary>
        /// Positions 116 through 120 are five characters, which matches Size(5).
        /// </summary>
        [DisplayName("Filler116To120")]
        [Size(5)]
        public string Filler116To120
        {
            get { return _filler116To120; }
            set { SetPropertyValue(nameof(Filler116To120), ref _filler116To120, value); }
        }

        /// <summary>
        /// Paired by XPO with the collection on LogInviiMav that carries the same association name.
        /// </summary>
        [Association("LogInviiMav-Record51")]
        [DisplayName("LogInvioMav")]
        public LogInviiMav LogInvioMav
        {
            get { return _logInvioMav; }
            set { SetPropertyValue(nameof(LogInvioMav), ref _logInvioMav, value); }
        }
    }
}
