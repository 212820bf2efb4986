/*
 * Static helpers that pass opening the live log viewer, exception reporting and warning tracing
 * straight through to the Gibraltar.Agent Log API.
 */
using System;
using System.Windows.Forms;
using Gibraltar.Agent;

namespace TormeRa.CoreUI.Logging
{
    public static class LogUI
    {
        public static void ShowConsole()
        {
            Gibraltar.Agent.Log.ShowLiveViewer();
        }

        /// <summary>
        /// Both flags default to true when callers omit them and are forwarded unchanged.
        /// </summary>
        public static void ReportException(Exception exception, string categoria, bool canContinue = true, bool waitForResponse = true)
        {
            Gibraltar.Agent.Log.ReportException(exception, categoria, canContinue, waitForResponse);
        }

        public static void TraceWarning(Exception exception, string format)
        {
            // The format string gets an empty argument array, so no values are supplied for any
            // placeholders.
            Gibraltar.Agent.Log.TraceWarning(exception, format, Array.Empty<object>());
        }
    }
}
