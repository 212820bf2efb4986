/*
 * Starts the offline assembly application: it opens a logging session, shows a splash screen,
 * points the temp, export, archive and data folders at the startup directory, configures the
 * utility classes, creates the folders and builds a SQLite data layer before running the main
 * form. AppSettings is shared static state, so its folder paths are set before it is passed to the
 * Configure calls and to CreateFolders.
 */
namespace TormeRa.AssembleaOffline;

using System;
using System.IO;
using System.Windows.Forms;
using TormeRa.Common.Utils;
using TormeRa.Core.Logging;
using TormeRa.CoreUI.Logging;
using TormeRa.Reporting.MODELLI;
using TormeRa.Utils;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraSplashScreen;

internal static class Program
{
    public static AssembleaOfflineSettings AppSettings;

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
        Gibraltar.Agent.Log.StartSession();

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        //Serve a mostrare la splashscreen delle applicazioni appena avviate
        SplashScreenManager.ShowForm(typeof(SplashScreen), true, true);

        // CreateFolders later creates this temp folder, so it must be assigned first.
        SuiteApp.AppTempFolder = Path.Combine(Application.StartupPath, "TEMP");
        SuiteApp.SetUtenteOffline();

        AppSettings = new AssembleaOfflineSettings();
        AppSettings.Folder_Documenti_Transito = Path.Combine(Application.StartupPath, "EXPORT");
        AppSettings.Folder_DbAssemblee = Path.Combine(Application.StartupPath, "ARCHIVI");
        AppSettings.Folder_LocalData = Path.Combine(Application.StartupPath, "DATA");

        ColorUtils.Configure(AppSettings);
        GridUtils.Configure(AppSettings);
        FileUtils.Configure(AppSettings, 10);
        ModelliUtils.Configure(Application.StartupPath);

        // Runs after FileUtils.Configure because it reads FileUtils directory properties.
        CreateFolders();


        // Clearing the XPO defaults leaves AppSettings.AppDataLayer as the only data layer this
        // method configures.
        DevExpress.Xpo.XpoDefault.DataLayer = null;
        DevExpress.Xpo.XpoDefault.Session = null;

        Log.InfoFormat("Configurazione database locale");
        // The SQLite file sits in the DATA folder, which CreateFolders has just created.
        string conn = DevExpress.Xpo.DB.SQLiteConnectionProvider.GetConnectionString(Path.Combine(AppSettings.Folder_LocalData, "db.sql"));
        AppSettings.AppDataLayer = XpoUtils.CreateDatabaseAndDataLayer(conn, typeof(ArchivioCondominio).Assembly);

        // Closes the logging session opened at the start of Main.
        Application.ApplicationExit += delegate (object sender, EventArgs args)
        {
            Gibraltar.Agent.Log.EndSession("ASSEMBLEA OFFLINE");
        };

        SkinManager.EnableFormSkins();
        UserLookAndFeel.Default.SetSkinStyle("DevExpress Style");

        Application.Run(new AssembleeManager());
    }

    /// <summary>
    /// A failure is reported through LogUI instead of being thrown, so startup goes on.
    /// </summary>
    private static void CreateFolders()
    {
        try
        {
            FileUtils.CreaDirectory(AppSettings.Folder_LocalData);
            FileUtils.CreaDirectory(AppSettings.Folder_DbAssemblee);
            FileUtils.CreaDirectory(FileUtils.DirectoryTransito);
            FileUtils.CreaDirectory(FileUtils.DirectoryExport);
            FileUtils.CreaDirectory(SuiteApp.AppTempFolder);
        }
        catch (Exception ex)
        {
            LogUI.ReportException(ex, "CONFIGURAZIONE", true, true);
        }
    }

    /// <summary>
    /// Static field initializers run before Main, so Log is ready when Main uses it.
    /// </summary>
    private static ILog Log = LogProvider.GetCurrentClassLogger();
}
