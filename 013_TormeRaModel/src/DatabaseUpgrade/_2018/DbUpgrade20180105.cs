/*
 * Numbers the ScadenzaDaGenerare entries of every PianoRientroFornitore from 1 in order of
 * DataScadenza. Select(p => p) passes each plan through unchanged.
 */
using DevExpress.Xpo;
using System.Linq;
using TormeRa.Model.Fatture.Dilazione;

namespace TormeRa.Model.DatabaseUpgrade._2018
{
    public class DbUpgrade20180105 : IDbUpgrade
    {
        public double Versione => 20180105;

        public void Execute(UnitOfWork uow)
        {
            foreach (var pianoRientroFornitore in uow.Query<PianoRientroFornitore>().Select(p => p).ToList())
            {
                // The counter restarts for each plan. Entries with equal dates keep their
                // collection order, because OrderBy is stable.
                var i = 1;
                foreach (var scadenza in pianoRientroFornitore.ScadenzaDaGenerare.OrderBy(x => x.DataScadenza))
                {
                    scadenza.NumeroScadenza = i++;
                }
            }
        }
    }
}
