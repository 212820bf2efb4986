/*
 * Sends an exception through LogUI.ReportException, answers the dialog it opens, then logs a
 * warning through LogUI.TraceWarning. It checks that both entries reached the log file next to the
 * test binaries, then opens the live console. A fresh GUID in every text keeps lines left by
 * earlier runs from satisfying the assertions.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TormeRa.CoreUI.Logging;
using TormeRa.Tests.UI;

namespace TormeRa.Tests.CoreUILogging
{
    public class LogUITests
    {
        private static string LogFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gibraltar.Agent.log");

        [Fact]
        public void LG1_ReportWarningAndConsole()
        {
            string id = Guid.NewGuid().ToString("N");

            string testo = null;
            // Finestre.Esegui runs the report and passes each opened form to the callback, which
            // reads the single TextBox and presses OK; it returns the titles it saw.
            var visti = Finestre.Esegui(() => LogUI.ReportException(new InvalidOperationException("errore " + id), "IMPORTAZIONE " + id),
                f => { testo = f.Controls.OfType<TextBox>().Single().Text; Finestre.Premi(f, "OK"); });
            Assert.Equal(new[] { "Form: IMPORTAZIONE " + id }, visti);
            Assert.Equal("errore " + id, testo);
            LogUI.TraceWarning(new Exception("importi " + id), "Stampa certificazioni " + id);

            string log = File.ReadAllText(LogFile);
            // The error line carries the title in brackets and the two flags the report used,
            // followed by the message.
            Assert.Contains($"ERROR [IMPORTAZIONE {id}] Exception reported (canContinue=True, waitForResponse=True): errore {id}", log);
            Assert.Contains("System.InvalidOperationException: errore " + id, log);
            Assert.Contains($"WARNING [Trace] Stampa certificazioni {id}", log);
            Assert.Contains("System.Exception: importi " + id, log);

            LogUI.ShowConsole();
            // The viewer is found among the open forms by its title and closed at the end, so it
            // does not linger for later tests.
            Form viewer = Application.OpenForms.Cast<Form>().Single(f => f.Text == "Gibraltar Live Viewer");
            Assert.Contains($"Stampa certificazioni {id}", viewer.Controls[0].Text);
            viewer.Close();
        }
    }
}
