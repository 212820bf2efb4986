/*
 * Implements IProgressReporter with a form that holds one list box. Callers bracket a run with
 * BeginExecution and EndExecution, which only switch the wait cursor, and write lines through
 * Step. Indent and Outdent nest those lines, and the window may be shown or closed at any point.
 * _livello is the only state the calls share, and Righe reads back what was written.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TormeRa.Common.Interfaces;

namespace TormeRa.Forms
{
    /// <summary>
    /// Non-modal log window of a long operation (imports, exports, print runs): every Step adds a
    /// line, indented by the current Indent level.
    /// </summary>
    public class ExecutionLogDialog : DevExpress.XtraEditors.XtraForm, IProgressReporter
    {
        private readonly ListBox lbLog;
        private int _livello;

        public ExecutionLogDialog(string titolo)
        {
            Text = titolo;
            ClientSize = new Size(600, 400);
            StartPosition = FormStartPosition.CenterScreen;
            lbLog = new ListBox { Dock = DockStyle.Fill, Name = "lbLog", IntegralHeight = false, HorizontalScrollbar = true };
            Controls.Add(lbLog);
        }

        /// <summary>The lines written so far.</summary>
        public string[] Righe
        {
            get
            {
                var righe = new string[lbLog.Items.Count];
                lbLog.Items.CopyTo(righe, 0);
                return righe;
            }
        }

        public void ShowProgressWindow()
        {
            if (!Visible) Show();
        }

        public void Step(string message)
        {
            // Each level adds one tab, so at _livello 2 Step("ok") stores "\t\tok".
            lbLog.Items.Add(new string('\t', _livello) + message);
            lbLog.TopIndex = lbLog.Items.Count - 1;
            // A hidden window skips DoEvents. A visible one pumps pending messages so the list
            // repaints while the caller keeps the UI thread busy, which also lets other queued UI
            // events run inside Step.
            if (Visible) Application.DoEvents();
        }

        /// <summary>
        /// Without arguments the text is used as is, so braces in a plain message never reach
        /// string.Format.
        /// </summary>
        public void Step(string format, params object[] args) =>
            Step(args == null || args.Length == 0 ? format : string.Format(format, args));

        public void BeginExecution() => UseWaitCursor = true;

        public void EndExecution() => UseWaitCursor = false;

        public void CloseProgressWindow() => Close();

        public void Indent() => _livello++;

        public void Outdent() => _livello = Math.Max(0, _livello - 1);
    }
}
