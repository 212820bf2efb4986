/*
 * Upgrade step 20130408 that loads every Fondo through the unit of work and sets WebEnabled to
 * true.
 */
using TormeRa.Model.Condomini.Fondi;
using DevExpress.Xpo;
using System.Linq;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130408 : IDbUpgrade
    {
        public double Versione => 20130408;

        public void Execute(UnitOfWork uow)
        {
            foreach (var fondo in uow.Query<Fondo>().ToList())
            {
                fondo.WebEnabled = true;
            }
        }
    }
}
