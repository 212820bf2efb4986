/*
 * Launches an external program hidden and without a window, in the given working directory, and
 * does not wait for it to finish. If starting it throws, the error is logged at Info level and not
 * passed to the caller.
 */
using NLog;
using System;
using System.Diagnostics;

namespace TormeRa.Utility
{
    public class ProcessManager
    {
        private Logger logger = LogManager.GetCurrentClassLogger();

        public ProcessManager()
        {
        }

        public void ExecuteScript(string path, string name, string arguments)
        {
            var procStarInfo = new ProcessStartInfo(name);
            procStarInfo.WorkingDirectory = path;
            procStarInfo.Arguments = arguments;

            procStarInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procStarInfo.CreateNoWindow = true;

            try
            {
                var proc = new Process() { StartInfo = procStarInfo };

                // Start returns at once, so the caller never sees the exit code or the output of
                // the program.
                proc.Start();
            }
            catch (System.Exception ex)
            {
                logger?.Info($"Eccezione: Message:{ex.Message}|Inner:{ex.InnerException?.Message}");
            }
        }
    }
}
