/*
 * Brings the configuration database up to date. It finds every concrete IDbUpgrade in this
 * assembly by reflection and reads the stored version row keyed SUITECONFIG. It refuses to run if
 * that version is newer than any known upgrade, then runs the pending upgrades in ascending
 * version order and records each one. All work shares one UnitOfWork, and the version row is saved
 * only by the single commit at the end.
 */
using System;
using System.Linq;
using TormeRa.Core.Logging;
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade
{
    public static class DatabaseUpgrade
    {
        static ILog Log = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Every implementation needs a public parameterless constructor, because
        /// Activator.CreateInstance builds it; interfaces and abstract types are filtered out.
        /// </summary>
        private static System.Collections.Generic.List<IDbUpgrade> GetUpgrades()
        {
            var interfaceType = typeof(IDbUpgrade);

            var types =
                System.Linq.Enumerable.Where(
                    typeof(DatabaseUpgrade).Assembly.GetTypes(),
                    x => interfaceType.IsAssignableFrom(x) && !x.IsInterface && !x.IsAbstract);

            var upgrades = System.Linq.Enumerable.Select(types, System.Activator.CreateInstance);

            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<IDbUpgrade>(
                upgrades));
        }

        public static void Upgrade(IDataLayer dataLayer)
        {
            using (var uow = new UnitOfWork(dataLayer))
            {
                var upgrades = GetUpgrades();

                // recupero versione attuale del database
                var dbVersion = uow.GetObjectByKey<DatabaseVersion>("SUITECONFIG");
                // A missing row is treated as a fresh database and starts at the highest known
                // version, so no upgrade runs and the row is saved at that version. Max throws if
                // the assembly holds no upgrades.
                if (dbVersion == null)
                {
                    dbVersion = new DatabaseVersion(uow)
                        {
                            Application = "SUITECONFIG",
                            Versione = System.Linq.Enumerable.Max(upgrades, x => x.Versione)
                        };
                }

                Log.InfoFormat("Aggiorno CONFIG_DB da v{0} a v{1}", dbVersion.Versione, System.Linq.Enumerable.Max(upgrades, x => x.Versione));

                // For example, a stored 20240101 against a highest known upgrade of 20230328
                // throws and nothing is committed.
                if (dbVersion.Versione > System.Linq.Enumerable.Max(upgrades, x => x.Versione)) throw new ApplicationException("Il database di configurazione appartiene a una versione più recente dell'applicazione");

                // ciclo su che upgrade da applicare
                foreach (var u in System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(upgrades, x => x.Versione > dbVersion.Versione), x => x.Versione)))
                {
                    Log.InfoFormat("Esecuzione dbUpgrade v{0}", u.Versione);
                    u.Execute(uow);

                    // aggiorno la versione corrente
                    dbVersion.Versione = u.Versione;
                }

                uow.CommitChanges();
            }
        }
    }
}
