// Stand-in for the Gibraltar.Agent (Loupe) logging agent: sessions, exception reports and warnings
// are appended to a plain text log file, Gibraltar.Agent.log in the application's base folder;
// an exception report also shows the exception's message in a window; the live viewer is a
// window showing the log file.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Gibraltar.Agent
{
    public static class Log
    {
        private static readonly object _lock = new object();
        private static readonly string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gibraltar.Agent.log");
        private static Form _viewer;

        private static void Write(string level, string category, string message, Exception exception = null)
        {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} [{category}] {message}{Environment.NewLine}";
            if (exception != null) line += exception + Environment.NewLine;
            lock (_lock) File.AppendAllText(_file, line);
        }

        public static void StartSession()
        {
            Write("INFO", "Session", $"Session started: {AppDomain.CurrentDomain.FriendlyName}");
        }

        public static void EndSession(string reason)
        {
            Write("INFO", "Session", $"Session ended: {reason}");
        }

        /// <summary>
        /// Records the exception and shows its message in a window titled with the category: modal when
        /// waitForResponse, otherwise the call returns at once. When canContinue is false the program
        /// ends as the window is closed. A caller on a thread with no window of its own (a worker) hands
        /// the window to the thread of the first open window.
        /// </summary>
        public static void ReportException(Exception exception, string category, bool canContinue, bool waitForResponse)
        {
            Write("ERROR", category, $"Exception reported (canContinue={canContinue}, waitForResponse={waitForResponse}): {exception?.Message}", exception);
            var forms = Application.OpenForms.Cast<Form>().ToList();
            Form host = forms.Any(f => !f.InvokeRequired) ? null : forms.FirstOrDefault();
            Action show = () => ShowReport(exception, category, canContinue, waitForResponse);
            if (host == null) show();
            else if (waitForResponse) host.Invoke(show);
            else host.BeginInvoke(show);
        }

        private static void ShowReport(Exception exception, string category, bool canContinue, bool waitForResponse)
        {
            var report = new Form { Text = category, Width = 500, Height = 220, StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => report.Close();
            report.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Text = exception?.Message });
            report.Controls.Add(ok);
            report.AcceptButton = report.CancelButton = ok;
            if (!canContinue) report.FormClosed += (s, e) => Environment.Exit(1);
            if (waitForResponse) using (report) report.ShowDialog();
            else report.Show();
        }

        /// <summary>
        /// format is always a format string, even with no arguments.
        /// </summary>
        public static void TraceWarning(Exception exception, string format, params object[] args)
        {
            Write("WARNING", "Trace", string.Format(format, args ?? Array.Empty<object>()), exception);
        }

        /// <summary>
        /// Shows (or brings forward and refreshes) a window with the log file's current content.
        /// </summary>
        public static void ShowLiveViewer()
        {
            if (_viewer == null || _viewer.IsDisposed)
            {
                _viewer = new Form { Text = "Gibraltar Live Viewer", Width = 900, Height = 600 };
                _viewer.Controls.Add(new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill });
            }
            string text;
            lock (_lock) text = File.Exists(_file) ? File.ReadAllText(_file) : string.Empty;
            _viewer.Controls[0].Text = text;
            _viewer.Show();
            _viewer.BringToFront();
        }
    }
}
