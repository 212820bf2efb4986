/*
 * Provides a dialog for importing a PIGC file into a chosen studio. The user picks a studio, a
 * file and an import type, and each is bound to a notifying property of the form. Esegui checks
 * these choices and then hands them to PigcImporter with a progress log. SQLiteConnectionHelper
 * opens an XPO unit of work over an SQLite database whose persistent types come from the assembly
 * of PIGC_Condominio.
 */
using TormeRa.Common.Extensions;
using TormeRa.Common.Utils;
using TormeRa.Extensions;
using TormeRa.Forms;
using TormeRa.ImportExport.Pigc;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;
using TormeRa.Services;
using TormeRa.Utils;
using DevExpress.Xpo;
using Newtonsoft.Json;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TormeRa.ImportExport.Import.Pigc
{
    internal class QuotaSoggetto
    {
        public Soggetto Soggetto { get; set; }
        public decimal Percentuale { get; set; }
    }

    public partial class ImportPigcDialog : ObservableForm
    {
        StudioAmministratori _studio;
        public StudioAmministratori Studio
        {
            get => _studio;
            set => SetProperty(ref _studio, value);
        }

        string _filePigc;
        public string FilePigc
        {
            get => _filePigc;
            set => SetProperty(ref _filePigc, value, @"FileXlsx");
        }

        TipoImportazionePigc _tipoImportazione;
        public TipoImportazionePigc TipoImportazione
        {
            get => _tipoImportazione;
            set => SetProperty(ref _tipoImportazione, value);
        }

        public ImportPigcDialog()
        {
            InitializeComponent();
            ofd.InitialDirectory = FileUtils.DirectoryTransito;
            icbeTipoImportazione.AddEnumExtension(typeof(TipoImportazionePigc), true, false);
            // Studio and TipoImportazione are written back on every edit. FilePigc uses the
            // default binding update mode, so it is written when the editor validates.
            leStudi.DataBindings.Add(@"EditValue", this, @"Studio", true, DataSourceUpdateMode.OnPropertyChanged);
            icbeTipoImportazione.DataBindings.Add(@"EditValue", this, @"TipoImportazione", true, DataSourceUpdateMode.OnPropertyChanged);
            beFileXlsx.DataBindings.Add(@"EditValue", this, @"FilePigc");
            SetupStudi();
        }

        void SetupStudi()
        {
            // Queried through the form's own unit of work and sorted by Descrizione, the lookup's
            // display member.
            leStudi.Properties.DataSource = SuiteApp.GetQueryStudi(uow).ToList().OrderBy(x => x.Descrizione).ToList();
        }

        void BrowseForFile(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var item = sender as DevExpress.XtraEditors.ButtonEdit;
            if (item == null) return;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Remembers the chosen folder so the next browse opens there.
                ofd.InitialDirectory = Path.GetDirectoryName(ofd.FileName);
                item.EditValue = ofd.FileName;
            }
        }



        private void bbElencoCondominiExecute_Click(object sender, EventArgs e)
        {
            // Both checks run before any log window opens, so an invalid choice only shows an
            // error and returns.
            if (Studio == null)
            {
                Msg.Error("Selezionare lo studio in cui importare i condomini", this);
                return;
            }


            if (!FileUtils.EsisteFile(FilePigc))
            {
                Msg.Error("File condomini inesistente!", this);
                return;
            }

            var logger = new ExecutionLogDialog("Importazione dati");
            var importer = new PigcImporter(logger);
            // The progress window is shown before Execute starts writing to the logger.
            logger.ShowProgressWindow();
            importer.Execute(FilePigc, Studio, TipoImportazione);
        }
    }

    public static class SQLiteConnectionHelper
    {
        /// <summary>
        /// Builds an XPO data layer over the given SQLite file, mapping the persistent classes in
        /// PIGC_Condominio's assembly, and returns a new UnitOfWork on it that the caller owns and
        /// has to dispose.
        /// </summary>
        public static UnitOfWork GetUow(string sqliteDb)
        {
            var connectionString = $"XpoProvider=SQLite;Data Source={sqliteDb}";
            var dataLayer = Common.Utils.XpoUtils.CreateDataLayer(connectionString, typeof(PIGC_Condominio).Assembly, false);
            return new UnitOfWork(dataLayer);
        }
    }

}
