/*
 * Runs ExecuteScript twice. First with a real shell script, where the test waits for the script's
 * output file, since the call returns before the script ends. Then with a missing program, where
 * the log captured in memory must show exactly one entry and no exception.
 */
using System.IO;
using System.Linq;
using System.Threading;
using NLog;
using NLog.Config;
using NLog.Targets;
using TormeRa.Utility;

namespace TormeRa.Tests.Utility
{
    /// <summary>UT1: a script started hidden in its folder with its arguments; a start failure is logged, not thrown.</summary>
    public class ProcessManagerTests
    {
        [Fact]
        public void UT1_ExecuteScriptNellaCartellaConArgomenti()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ut1-" + Guid.NewGuid().ToString("N"))).FullName;
            // The script writes to a temporary name and then renames it, so the polling below
            // never reads a half-written esito.txt.
            File.WriteAllText(Path.Combine(dir, "esporta.sh"), "echo \"$1-$2\" > esito.tmp && mv esito.tmp esito.txt\n");

            new ProcessManager().ExecuteScript(dir, "sh", "esporta.sh condominio 2024");

            // The caller is not made to wait: the script's output is awaited here.
            var esito = Path.Combine(dir, "esito.txt");
            // Waits at most 100 × 100 ms, about 10 seconds, for the file to appear.
            for (int i = 0; i < 100 && !File.Exists(esito); i++) Thread.Sleep(100);
            Assert.Equal("condominio-2024", File.ReadAllText(esito).Trim());
            Directory.Delete(dir, true);
        }

        [Fact]
        public void UT1_ProgrammaInesistenteSoloLoggato()
        {
            // Captures only the message text, so the log line can be checked by its prefix.
            var memoria = new MemoryTarget { Layout = "${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(memoria);
            // The previous configuration is restored in finally, so other tests keep their
            // logging.
            var prima = LogManager.Configuration;
            LogManager.Configuration = config;
            try
            {
                new ProcessManager().ExecuteScript(Path.GetTempPath(), "programma-inesistente-" + Guid.NewGuid().ToString("N"), "");
                Assert.StartsWith("Eccezione: Message:", Assert.Single(memoria.Logs));
            }
            finally { LogManager.Configuration = prima; }
        }
    }
}
