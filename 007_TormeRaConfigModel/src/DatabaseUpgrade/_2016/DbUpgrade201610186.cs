/*
 * Schema step at version 20161018 that gives each installation a sequential integer IntId.
 */
using System.Linq;
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade._2016
{
    public class DbUpgrade201610186 : IDbUpgrade
    {
        public double Versione
        {
            get { return 20161018; }
        }

        public void Execute(UnitOfWork uow)
        {
            var installazioni = uow.Query<Installazione>().Select(i => i).ToList();
            // Numbers start at 1 and follow the query's order, so three installations get 1, 2 and
            // 3; the caller's commit saves them.
            var n = 1;
            foreach (var installazione in installazioni)
            {
                installazione.IntId = n++;
            }
        }
    }
}
