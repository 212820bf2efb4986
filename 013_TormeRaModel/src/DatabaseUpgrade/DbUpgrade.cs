/*
 * Brings the database schema up to the newest upgrade version known to this assembly. It finds
 * every concrete IDbUpgrade type by reflection and instantiates each through its parameterless
 * constructor. It then reads the version row keyed "SUITE" and runs each upgrade above that
 * version in ascending order, tracking progress in a DatabaseVersion entity. All of this runs in
 * one UnitOfWork, which is committed before the known fixes run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TormeRa.Core.Logging;

using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade {
    public static class DatabaseUpgrade {
        static ILog Log = LogProvider.GetCurrentClassLogger();

        static List<IDbUpgrade> GetUpgrades() {
            Type interfaceType = typeof(IDbUpgrade);
            return typeof(DatabaseUpgrade).Assembly.GetTypes()
                .Where(x => interfaceType.IsAssignableFrom(x) && !x.IsInterface && !x.IsAbstract)
                .Select(Activator.CreateInstance).Cast<IDbUpgrade>().ToList();
        }

        public static void Upgrade(IDataLayer dataLayer) {
            using (var uow = new UnitOfWork(dataLayer)) {
                var upgrades = GetUpgrades();
                var dbVersion = uow.GetObjectByKey<DatabaseVersion>("SUITE");
                // A fresh database gets the row set to the highest upgrade version before
                // DbCreation runs, so the loop below finds nothing newer and runs no upgrade. If
                // no upgrades exist, Max throws on the empty sequence.
                if(dbVersion == null) {
                    dbVersion = new DatabaseVersion(uow){
                        Application = "SUITE",
                        Versione = upgrades.Max(x => x.Versione)
                    };
                    var dbc = new DbCreation();
                    dbc.Execute(uow);
                }

                Log.InfoFormat("Aggiorno APP_DB da v{0} a v{1}", dbVersion.Versione, upgrades.Max(x => x.Versione));
                foreach (var item in upgrades.Where(x => x.Versione > dbVersion.Versione).OrderBy(x => x.Versione).ToList()) {
                    Log.InfoFormat("Esecuzione dbUpgrade v{0}", item.Versione);
                    item.Execute(uow);
                    // The version moves forward one step per upgrade, but it is only persisted by
                    // the CommitChanges call below.
                    dbVersion.Versione = item.Versione;
                }

                uow.CommitChanges();
                new Common.CommonQuery().ExecuteKnownFixes(uow);
            }
        }
    }

    /// <summary>
    /// Persisted row holding one application's schema version, keyed by the application name.
    /// </summary>
    public class DatabaseVersion : XPBaseObject {
        public DatabaseVersion() { }
        public DatabaseVersion(Session session) : base(session) { }

        string _application;
        [Size(20), Key]
        [System.ComponentModel.DisplayName("Application")]
        public string Application {
            get {
                return _application;
            }
            set {
                SetPropertyValue(nameof(Application), ref _application, value);
            }
        }
        double _versione;
        [System.ComponentModel.DisplayName("Versione")]
        public double Versione {
            get {
                return _versione;
            }
            set {
                SetPropertyValue(nameof(Versione), ref _versione, value);
            }
        }
    }
}
