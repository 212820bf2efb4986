/*
 * Resets stored layouts and user settings as the application moves to newer layout versions. It
 * finds every concrete ILayoutUpgrade in this assembly by reflection and reads the version row
 * keyed SUITE. It then runs each step newer than that version in ascending order on one UnitOfWork
 * and commits once at the end.
 */
using System.Linq;
using TormeRa.Core.Logging;
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.LayoutUpgrade
{
    public static class LayoutUpgrade
    {
        static ILog Log = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Every step type needs a public parameterless constructor for Activator.CreateInstance.
        /// </summary>
        private static System.Collections.Generic.List<ILayoutUpgrade> GetUpgrades()
        {
            var interfaceType = typeof(ILayoutUpgrade);

            var types =
                System.Linq.Enumerable.Where(
                    typeof(LayoutUpgrade).Assembly.GetTypes(),
                    x => interfaceType.IsAssignableFrom(x) && !x.IsInterface && !x.IsAbstract);

            var upgrades = System.Linq.Enumerable.Select(types, System.Activator.CreateInstance);

            return System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<ILayoutUpgrade>(
                upgrades));
        }

        public static void Upgrade(IDataLayer dataLayer)
        {
            using (var uow = new UnitOfWork(dataLayer))
            {
                LayoutVersion layoutVersion;

                var upgrades = GetUpgrades();

                // recupero versione attuale del database
                layoutVersion = uow.GetObjectByKey<LayoutVersion>("SUITE");
                // Unlike the database upgrade, a missing row starts at version 0, so every layout
                // step runs on first start.
                if (layoutVersion == null)
                {
                    layoutVersion = new LayoutVersion(uow)
                                            {
                                                Application = "SUITE",
                                                Versione = 0
                                            };
                }

                // Max throws if there are no steps; there is no check for a stored version newer
                // than every step, and in that case nothing runs.
                Log.InfoFormat("Aggiorno LAYOUTS da v{0} a v{1}", layoutVersion.Versione, System.Linq.Enumerable.Max(upgrades, x => x.Versione));

                // ciclo su che upgrade da applicare
                foreach (var u in System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(upgrades, x => x.Versione > layoutVersion.Versione), x => x.Versione)))
                {
                    u.Execute(uow);

                    // aggiorno la versione corrente
                    layoutVersion.Versione = u.Versione;
                }

                uow.CommitChanges();
            }
        }
    }
}
