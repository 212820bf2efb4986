/*
 * Upgrade step 20130927 that merges six reminder template types into two: on ModelloDocumento the
 * three plain types become INQUILINO and the three owner types become PROPRIETARIO. On
 * ModelloPredefinitoDocumento the type is left unchanged, and ChiaveRicerca records the level
 * (PRIMO, SECONDO or SUCCESSIVI), so plain and owner templates of the same level share a key. Both
 * lists are fully loaded before any filter runs.
 */
using System.Linq;
using TormeRa.Model.Gestioni.Solleciti;
using TormeRa.Model.Modelli;
using DevExpress.Xpo;
using MoreLinq;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130927 : IDbUpgrade
    {
        /// <summary>
        /// Old template type paths, one for each reminder level in the plain group.
        /// </summary>
        private const string PRIMO = "RATE\\SOLLECITI\\PRIMO";
        private const string SECONDO = "RATE\\SOLLECITI\\SECONDO";
        private const string SUCCESSIVI = "RATE\\SOLLECITI\\SUCCESSIVI";

        /// <summary>
        /// Old owner-specific type paths, one for each reminder level.
        /// </summary>
        private const string PRIMO_PROPRIETARIO = "RATE\\SOLLECITI\\PRIMO_PROPRIETARIO";
        private const string SECONDO_PROPRIETARIO = "RATE\\SOLLECITI\\SECONDO_PROPRIETARIO";
        private const string SUCCESSIVI_PROPRIETARIO = "RATE\\SOLLECITI\\SUCCESSIVI_PROPRIETARIO";

        /// <summary>
        /// Target paths that replace the level-specific types on ModelloDocumento.
        /// </summary>
        public const string INQUILINO = "RATE\\SOLLECITI\\INQUILINO";
        public const string PROPRIETARIO = "RATE\\SOLLECITI\\PROPRIETARIO";
        public double Versione => 20130927;

        public void Execute(UnitOfWork uow)
        {
            var modelli = uow.Query<ModelloDocumento>().ToList();
            
            // Each MoreLinq ForEach filters the in-memory list and assigns in place; the six
            // filters match distinct values and the new values match none of them, so their order
            // does not matter.
            modelli.Where(x => x.TipoModello == PRIMO).ForEach(x => x.TipoModello = INQUILINO);
            modelli.Where(x => x.TipoModello == SECONDO).ForEach(x => x.TipoModello = INQUILINO);
            modelli.Where(x => x.TipoModello == SUCCESSIVI).ForEach(x => x.TipoModello = INQUILINO);
            modelli.Where(x => x.TipoModello == PRIMO_PROPRIETARIO).ForEach(x => x.TipoModello = PROPRIETARIO);
            modelli.Where(x => x.TipoModello == SECONDO_PROPRIETARIO).ForEach(x => x.TipoModello = PROPRIETARIO);
            modelli.Where(x => x.TipoModello == SUCCESSIVI_PROPRIETARIO).ForEach(x => x.TipoModello = PROPRIETARIO);

            var modelliPredefiniti = uow.Query<ModelloPredefinitoDocumento>().ToList();

            // The key holds only the level, so TipoModello still tells the plain and owner
            // variants apart.
            modelliPredefiniti.Where(x => x.TipoModello == PRIMO).ForEach(x => x.ChiaveRicerca = "PRIMO");
            modelliPredefiniti.Where(x => x.TipoModello == SECONDO).ForEach(x => x.ChiaveRicerca = "SECONDO");
            modelliPredefiniti.Where(x => x.TipoModello == SUCCESSIVI).ForEach(x => x.ChiaveRicerca = "SUCCESSIVI");
            modelliPredefiniti.Where(x => x.TipoModello == PRIMO_PROPRIETARIO).ForEach(x => x.ChiaveRicerca = "PRIMO");
            modelliPredefiniti.Where(x => x.TipoModello == SECONDO_PROPRIETARIO).ForEach(x => x.ChiaveRicerca = "SECONDO");
            modelliPredefiniti.Where(x => x.TipoModello == SUCCESSIVI_PROPRIETARIO).ForEach(x => x.ChiaveRicerca = "SUCCESSIVI");
        }
    }
}
