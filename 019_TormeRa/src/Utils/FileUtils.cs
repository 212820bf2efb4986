using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using TormeRa.Common.Extensions;
using TormeRa.Core.Logging;

namespace TormeRa.Utils
{
    /// <summary>
    /// File and folder helpers of the suite: the transit and export folders (from the host's
    /// IDirectoryProvider), the per-user temp folder, safe copies and deletions.
    /// </summary>
    public static class FileUtils
    {
        private static readonly ILog Log = LogProvider.GetCurrentClassLogger();

        /// <summary>appSettings key of the password of the meeting archives (.chsdb) shared by the exporter and the offline program.</summary>
        public const string ZipPswSettingKey = "ArchivioZipPassword";
        private const string ZipPswDefault = "tormera-archivio";

        private static string _directoryTransito;

        /// <summary>
        /// Takes the transit folder from the host; files in the user temp folder older than
        /// giorniConservazioneTemp days are removed.
        /// </summary>
        public static void Configure(IDirectoryProvider settings, int giorniConservazioneTemp)
        {
            _directoryTransito = settings.Folder_Documenti_Transito;
            PulisciTemp(giorniConservazioneTemp);
        }

        public static string DirectoryTransito => _directoryTransito ?? Path.Combine(SuiteApp.AppTempFolder, "TRANSITO");

        public static string DirectoryExport => Path.Combine(DirectoryTransito, "Export");

        public static string UserTempFolder => Path.Combine(SuiteApp.AppTempFolder, Environment.UserName);

        /// <summary>Password of the meeting archives: appSettings "ArchivioZipPassword", with a default when unset.</summary>
        public static string GetZipPsw => ConfigurationManager.AppSettings[ZipPswSettingKey] ?? ZipPswDefault;

        public static EncryptionAlgorithm GetZipEncryptionAlgorithm => EncryptionAlgorithm.WinZipAes256;

        public static void CreaDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        public static bool EsisteFile(string path) => !string.IsNullOrEmpty(path) && File.Exists(path);

        /// <summary>Deletes the file if it is there; false when it could not be deleted.</summary>
        public static bool EliminaFile(string path)
        {
            try
            {
                if (EsisteFile(path))
                    File.Delete(path);
                return true;
            }
            catch (Exception ex)
            {
                Log.ErrorException("Eliminazione file {0}", ex, path);
                return false;
            }
        }

        public static void EliminaDirectory(string path)
        {
            if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                Directory.Delete(path, true);
        }

        /// <summary>A new file name in the user temp folder with the given extension (with or without the dot).</summary>
        public static string GetTempFile(string estensione)
        {
            CreaDirectory(UserTempFolder);
            return Path.Combine(UserTempFolder, Guid.NewGuid() + "." + (estensione ?? "").TrimStart('.'));
        }

        public static string GetFullPathTempFile(string nomeFile)
        {
            CreaDirectory(UserTempFolder);
            return Path.Combine(UserTempFolder, nomeFile);
        }

        public static bool CreaFileVuoto(string path)
        {
            try
            {
                CreaDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, new byte[0]);
                return true;
            }
            catch (Exception ex)
            {
                Log.ErrorException("Creazione file {0}", ex, path);
                return false;
            }
        }

        /// <summary>Makes room for a file: its folder is created and an old file of that name removed.</summary>
        public static bool PreparaPosizioneFile(string path)
        {
            try
            {
                CreaDirectory(Path.GetDirectoryName(path));
                return EliminaFile(path);
            }
            catch (Exception ex)
            {
                Log.ErrorException("Preparazione posizione file {0}", ex, path);
                return false;
            }
        }

        /// <summary>Copies a file to its destination, replacing what is there.</summary>
        public static bool EsportaFile(string origine, string destinazione)
        {
            if (!PreparaPosizioneFile(destinazione))
                return false;
            File.Copy(origine, destinazione, true);
            return true;
        }

        public static string RimuoviCaratteriNonValidiDaNomeFile(string nomeFile) => nomeFile?.RimuoviCaratteriNonValidiDaNomeFile();

        /// <summary>Full path in the export folder for a file of that name.</summary>
        public static string GetNomeFileEsportazione(string nomeFile) => Path.Combine(DirectoryExport, RimuoviCaratteriNonValidiDaNomeFile(nomeFile));

        /// <summary>The path itself when free, otherwise the first "name (n).ext" that is free.</summary>
        public static string GetPrimoNomeFileDisponibile(string path)
        {
            if (!File.Exists(path)) return path;
            var dir = Path.GetDirectoryName(path);
            var nome = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            for (int i = 1; ; i++)
            {
                var candidato = Path.Combine(dir, $"{nome} ({i}){ext}");
                if (!File.Exists(candidato)) return candidato;
            }
        }

        public static long GetFilesize(string path) => new FileInfo(path).Length;

        /// <summary>Asks the user for a file; null when cancelled.</summary>
        public static FileInfo SelezionaFile()
        {
            using (var dlg = new OpenFileDialog())
                return dlg.ShowDialog() == DialogResult.OK ? new FileInfo(dlg.FileName) : null;
        }

        private static void PulisciTemp(int giorni)
        {
            try
            {
                if (giorni <= 0 || !Directory.Exists(UserTempFolder)) return;
                var limite = DateTime.Now.AddDays(-giorni);
                foreach (var f in new DirectoryInfo(UserTempFolder).GetFiles("*", SearchOption.AllDirectories).Where(f => f.LastWriteTime < limite))
                    EliminaFile(f.FullName);
            }
            catch (Exception ex)
            {
                Log.ErrorException("Pulizia cartella temporanea", ex);
            }
        }
    }
}
