/*
 * Runs a raw query through XPO and maps its rows to objects of type T. The query can run against
 * the configuration database named in app settings, or against a database described by an
 * Installazione record. Both public methods only work out a connection string and hand it to the
 * shared private executor, which opens a new UnitOfWork for each call. A missing input or a
 * failure gives an empty list, so callers cannot tell an error apart from an empty result.
 */
using TormeRa.Common.Utils;
using TormeRa.ConfigModel;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace TormeRa.Utility
{
    public class QueryCommonService
    {
        /// <summary>
        /// La query viene fatta alla prima installazione considertandola come database di configurazione
        /// </summary>
        public List<T> ExecuteQueryConfig<T>(string query) where T : XPLiteObject
        {
            var configConn = ConfigurationManager.AppSettings["ConfigDb"];
            return ExecuteQuery<T>(query, configConn);
        }

        public List<T> ExecuteQueryInstallazione<T>(Installazione installazioneSelezionata, string query) where T : XPLiteObject
        {
            if (installazioneSelezionata == null)
            {
                return new List<T>();
            }
            string strConn;
            // A non-blank Username selects the overload that takes Username and Password;
            // otherwise the connection string is built from server and database only.
            if (!string.IsNullOrWhiteSpace(installazioneSelezionata.Username))
            {
                strConn = MSSqlConnectionProvider.GetConnectionString(installazioneSelezionata.NomeServer, installazioneSelezionata.Username, installazioneSelezionata.Password, installazioneSelezionata.NomeDatabase);
            }
            else
            {
                strConn = MSSqlConnectionProvider.GetConnectionString(installazioneSelezionata.NomeServer, installazioneSelezionata.NomeDatabase);
            }
            return ExecuteQuery<T>(query, strConn);
        }

        private List<T> ExecuteQuery<T>(string query, string connString) where T : XPLiteObject
        {
            if (string.IsNullOrWhiteSpace(connString))
            {
                return new List<T>();
            }
            List<T> outLst;
            try
            {
                // The data layer is built from the assembly of T. The results are copied into a
                // list before the UnitOfWork is disposed.
                using (var uow = new UnitOfWork(XpoUtils.CreateDataLayer(connString, typeof(T).Assembly, false)))
                {
                    var lst = uow.GetObjectsFromQuery<T>(query);
                    outLst = lst.ToList();
                }
            }
            catch (Exception)
            {
                // Every exception, such as bad SQL or a failed connection, is swallowed without
                // logging.
                return new List<T>();
            }

            return outLst;
        }
    }
}
