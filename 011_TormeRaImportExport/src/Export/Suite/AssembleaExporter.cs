/*
 * Copies one meeting, and whatever the cloner reaches from it, out of the default XPO data layer
 * into a newly created SQLite database file. Execute reads the meeting in a source unit of work
 * and sets the delegate codes from technical configuration on it. It then clones the meeting into
 * a target unit of work and commits. Last, it deletes the document templates that are not wanted
 * and compacts the file. The data-layer fields are assigned inside Execute, so the unit-of-work
 * helpers work only while Execute runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using TormeRa.Common.Enums;
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;
using TormeRa.Core.Logging;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Condomini;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Consuntivi;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Model.Modelli;
using TormeRa.Services;

namespace TormeRa.ImportExport.Export.Suite
{
    public class AssembleaExporter
    {
        /// <summary>
        /// Path of the SQLite file that Execute creates and fills.
        /// </summary>
        readonly string _exportFile;

        public AssembleaExporter(string exportFile)
        {
            _exportFile = exportFile;
        }

        /// <summary>
        /// Assigned by Execute; GetTargetUow and GetSourceUow return units of work over whatever
        /// these hold at call time.
        /// </summary>
        IDataLayer _targetDataLayer;
        IDataLayer _sourceDataLayer;
        IDataLayer _tempDataLayer;

        UnitOfWork GetSourceUow()
        {
            return new UnitOfWork(_sourceDataLayer);
        }
        UnitOfWork GetTempUow()
        {
            return new UnitOfWork(_tempDataLayer);
        }

        UnitOfWork GetTargetUow()
        {
            return new UnitOfWork(_targetDataLayer);
        }

        public void Execute(Guid idAssemblea, Action<int> clonedObjectProgress)
        {
            try
            {
                var exportFile = _exportFile;
                // The source is the process's default XPO data layer, so the meeting is read from
                // the database the application is currently connected to.
                _sourceDataLayer = XpoDefault.DataLayer;
                // Creates the database at the export path for the persistent classes in
                // Condominio's assembly.
                using (_targetDataLayer = XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(exportFile), typeof(Condominio).Assembly))
                using (var iUow = GetSourceUow())
                {
                    // Loaded in a unit of work that is never committed, so the CodiciDelegati
                    // change below reaches only the exported copy, not the source database.
                    Assemblea assemblea = iUow.GetObjectByKey<Assemblea>(idAssemblea);

                    // Throws if no meeting configuration exists, since configurazione would be null.
                    var configurazione = TechnicalConfigurationsService.GetConfigs(CategoryTC.ASSEMBLEA_CODICI).FirstOrDefault();
                    var codiciDelegati = configurazione.Valore;
                    // Set before cloning so the cloned meeting carries the configured codes.
                    assemblea.CodiciDelegati = codiciDelegati;

                    using (var targetuow = GetTargetUow())
                    {
                        var vXpoCloner = new XpoClonerWithFilters(targetuow, clonedObjectProgress, false);

                        // Maps the studio, building, management and meeting type names to their
                        // ids for the cloner; Add throws ArgumentException if two of these objects
                        // share a runtime type name.
                        var defaultBindings = new Dictionary<string, Guid>();
                        defaultBindings.Add(assemblea.Gestione.Condominio.Studio.GetType().Name, assemblea.Gestione.Condominio.Studio.Id);
                        defaultBindings.Add(assemblea.Gestione.Condominio.GetType().Name, assemblea.Gestione.Condominio.Id);
                        defaultBindings.Add(assemblea.Gestione.GetType().Name, assemblea.Gestione.Id);
                        defaultBindings.Add(assemblea.GetType().Name, assemblea.Id);

                        Log.InfoFormat("EXPORT STARTED");
                        vXpoCloner.Clone(assemblea, false, defaultBindings, false);
                        Log.InfoFormat("EXPORT COMPLETED");

                        Log.InfoFormat("SALVO ESPORTAZIONE");
                        // XPO queries read from the database, so the cloned templates must be
                        // committed before the query below can find and delete them.
                        targetuow.CommitChanges();

                        Log.InfoFormat("RIMUOVO MODELLI INUTILI");
                        // Deletes the document templates outside the meeting, letterhead and
                        // free-text kinds.
                        targetuow.Query<ModelloDocumento>()
                            .Where(x => !x.TipoModello.StartsWith("ASSEMBLEE")
                            && !x.TipoModello.StartsWith("CARTAINTESTATA")
                            && !x.TipoModello.StartsWith("TESTOLIBERO")).ToList().ForEach(m => targetuow.Delete(m));
                        targetuow.CommitChanges();
                        // VACUUM rebuilds the SQLite file so space freed by the deleted templates
                        // is reclaimed.
                        targetuow.ExecuteNonQuery("VACUUM");
                    }
                }
            }
            finally
            {
                // Null-conditional because the field stays null when creating the database throws.
                _targetDataLayer?.Dispose();
            }
        }
        static readonly ILog Log = LogProvider.GetCurrentClassLogger();
    }
}
