/*
 * Copies one condominium, found by its key, from the default XPO data layer into a new SQLite
 * database file, then prunes and compacts that file. Execute opens a unit of work on each side and
 * hands the source object to a cloner bound to the target unit of work. The copy is committed,
 * unwanted document templates are deleted and committed, and VACUUM runs last. The target data
 * layer is released both by the using block and by the finally clause.
 */
using TormeRa.Common.Utils;
using DevExpress.Xpo;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using static TormeRa.Common.Extensions.StringExtensions;
using TormeRa.Core.Logging;
using TormeRa.Model.Condomini;
using DevExpress.Xpo.DB;
using System.Reflection;
using TormeRa.Model.Anagrafiche;

namespace TormeRa.ImportExport.Export.Suite
{
    public class CondominioExporter
    {
        private readonly string _exportFile;
        private static ILog Log = LogProvider.GetCurrentClassLogger();
        private IDataLayer _targetDataLayer;
        private IDataLayer _sourceDataLayer;
        private IDataLayer _tempDataLayer;

        public CondominioExporter(string exportFile)
        {
            _exportFile = exportFile;
        }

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
        public void Execute(Guid idCondominio, Action<int> clonedObjectProgress)
        {
            try
            {
                var file = _exportFile;
                // The source is the process-wide default XPO data layer, so it must be configured
                // before Execute is called.
                _sourceDataLayer = XpoDefault.DataLayer;
                // Creates the database at the given path and builds its schema from the assembly
                // that holds Condominio.
                using (_targetDataLayer = XpoUtils.CreateDatabaseAndDataLayer(SQLiteConnectionProvider.GetConnectionString(file), typeof(Condominio).Assembly))
                {
                    using (var source = GetSourceUow())
                    {
                        // The key must exist, because condominio is dereferenced below without a
                        // null check.
                        var condominio = source.GetObjectByKey<Condominio>(idCondominio);

                        using (var targetUow = GetTargetUow())
                        {
                            var cloner = new XpoClonerWithFilters(targetUow, clonedObjectProgress);
                            var h = new Dictionary<string, Guid>
                            {
                                {condominio.Studio.GetType().Name, condominio.Studio.Id},
                                {condominio.GetType().Name, condominio.Id}
                            };

                            Log.InfoFormat("EXPORT STARTED");
                            cloner.Clone(condominio, false, h);
                            Log.InfoFormat("EXPORT COMPLETED");
                            Log.InfoFormat("SALVO ESPORTAZIONE");
                            // Committing the clone before the cleanup query lets that query, which
                            // reads the database, see the copied templates.
                            targetUow.CommitChanges();
                            // A template survives only if TipoModello starts with ASSEMBLEE,
                            // CARTAINTESTATA or TESTOLIBERO; ToList materializes the matches
                            // before any are deleted.
                            Log.InfoFormat("RIMUOVO MODELLI INUTILI");
                            (from x in targetUow.Query<TormeRa.Model.Modelli.ModelloDocumento>()
                             where !(x.TipoModello.StartsWith("ASSEMBLEE") || x.TipoModello.StartsWith("CARTAINTESTATA") || x.TipoModello.StartsWith("TESTOLIBERO"))
                             select x).ToList().ForEach(m => targetUow.Delete(m));
                            targetUow.CommitChanges();
                            // Rebuilds the SQLite file to reclaim space freed by the deletes,
                            // after the commit so no transaction is open.
                            targetUow.ExecuteNonQuery("VACUUM");
                        }
                    }
                }
            }
            finally
            {
                // Covers the case where an exception escapes before the using block disposes the
                // layer.
                _targetDataLayer?.Dispose();
            }
        }
    }
}
