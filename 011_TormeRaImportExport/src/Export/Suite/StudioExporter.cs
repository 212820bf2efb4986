/*
 * Holds a server and database name and two XPO data layers for exporting a studio, with helpers
 * that open units of work on them. UpdateExportDb brings the target schema in line with the
 * assembly containing StudioAmministratori and commits. Both layers start null, so
 * _targetDataLayer must be assigned before UpdateExportDb or GetTargetUow is used.
 */
using TormeRa.Common.Utils;
using DevExpress.Xpo;
using TormeRa.Common.Extensions;
using TormeRa.Core;
using TormeRa.Core.Logging;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Studi;
using DevExpress.Xpo.DB;
using Newtonsoft.Json;
using System.Reflection;

namespace TormeRa.ImportExport.Export.Suite
{
    public class StudioExporter
    {
        private readonly string _server;
        private readonly string _db;
        private static ILog Log = LogProvider.GetCurrentClassLogger();
        private IDataLayer _targetDataLayer;
        private IDataLayer _sourceDataLayer;

        public StudioExporter(string server, string db)
        {
            _server = server;
            _db = db;
        }

        private void UpdateExportDb()
        {
            using (var uow = GetTargetUow())
            {
                uow.UpdateSchema(typeof(StudioAmministratori).Assembly);
                uow.CommitChanges();
            }
        }

        UnitOfWork GetSourceUow()
        {
            return new UnitOfWork(_sourceDataLayer);
        }

        UnitOfWork GetTargetUow()
        {
            return new UnitOfWork(_targetDataLayer);
        }
    }
}
