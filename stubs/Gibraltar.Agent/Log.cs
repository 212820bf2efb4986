// Stand-in for the Gibraltar.Agent (Loupe) logging agent: sessions, exception reports and warnings
// are appended to a plain text log file, Gibraltar.Agent.log in the application's base folder;
// the live viewer is a window showing that file.
using System;
using System.IO;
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
        /// Records the exception. No dialog is shown, so canContinue and waitForResponse are only
        /// written to the record.
        /// </summary>
        public static void ReportException(Exception exception, string category, bool canContinue, bool waitForResponse)
        {
            Write("ERROR", category, $"Exception reported (canContinue={canContinue}, waitForResponse={waitForResponse}): {exception?.Message}", exception);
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
