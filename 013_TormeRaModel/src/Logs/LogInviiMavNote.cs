/*
 * Free-text note stored with XPO and keyed by a Guid. It hangs off one LogRecord14 through the
 * "Note-Record14" association and carries the Guid of the grouping detail it refers to. Every
 * setter goes through SetPropertyValue, so the session records the change.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Logs
{
    public class LogInviiMavNote : TrackedEntity<Guid>
    {
        private string _note;
        private Guid _raggruppamentoDettaglio;
        private LogRecord14 _logRecord14;
        public LogInviiMavNote()
            : base()
        {
        }
        /// <summary>
        /// Passes the given XPO session to the base entity, so the note is created in that session
        /// and later saved through it.
        /// </summary>
        public LogInviiMavNote(Session session)
            : base(session)
        {
        }
        #region Campi liberi
        [DisplayName("Note")]
        [Size(500)]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }

        [DisplayName("RaggruppamentoDettaglio")]
        [Nullable(true)]
        public Guid RaggruppamentoDettaglio
        {
            get { return _raggruppamentoDettaglio; }
            set { SetPropertyValue(nameof(RaggruppamentoDettaglio), ref _raggruppamentoDettaglio, value); }
        }

        /// <summary>
        /// XPO pairs this reference with the collection on the other side that uses the same
        /// association name.
        /// </summary>
        [Association("Note-Record14")]
        [DisplayName("LogRecord14")]
        public LogRecord14 LogRecord14
        {
            get { return _logRecord14; }
            set { SetPropertyValue<LogRecord14>(nameof(LogRecord14), ref _logRecord14, value); }
        }
        #endregion Campi liberi
    }
}
