/*
 * Resolves a report definition to a layout file on disk and applies it to a DevExpress report.
 * Configure must run first to set the base folder; until then the folder is empty, and
 * Path.Combine yields a path relative to the current working directory.
 */
using TormeRa.Core.Logging;
using TormeRa.StaticVar;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using System;
using System.IO;

namespace TormeRa.Reporting.REPORTS
{
    public class ReportLayoutUtils
    {
        private static ILog Log = LogProvider.GetCurrentClassLogger();

        private static string _appStartupPath = String.Empty;
        private static string _directoryReportPersonalizzati = String.Empty;

        public static void Configure(string startupPath)
        {
            _appStartupPath = startupPath;
            _directoryReportPersonalizzati = Path.Combine(_appStartupPath
                                                        , @"REPORTS");
        }

        /// <summary>
        /// With ColonneEtichette equal to 2, BOLLETTINI\BOLLETTINO_DUE_COPIE resolves to
        /// BOLLETTINO_DUE_COPIE2.REPX; a missing file gives null, not an exception.
        /// </summary>
        public static string GetModello(DefinizioneReport codice)
        {
            string reportFilepath;
            if (ClassStaticVar.ColonneEtichette == 2)
            {
                reportFilepath = Path.Combine(_directoryReportPersonalizzati, codice.TipoModello + "2" + ".REPX");
            }
            else
            {
                reportFilepath = Path.Combine(_directoryReportPersonalizzati, codice.TipoModello + ".REPX");
            }
            if (File.Exists(reportFilepath))
                return reportFilepath;
            else
                return null;
        }

        /// <summary>
        /// Keeps the report's built-in layout when no file is found, and logs any exception from
        /// lookup or loading, including a null definition, instead of rethrowing it.
        /// </summary>
        public static void LoadModello(XtraReport report, DefinizioneReport definizioneReport)
        {
            try
            {
                var file = GetModello(definizioneReport);
                if (file != null)
                    report.LoadLayout(file);
            }
            catch (Exception e)
            {
                Log.ErrorException("Errore modello report", e);
            }
        }
    }
}
