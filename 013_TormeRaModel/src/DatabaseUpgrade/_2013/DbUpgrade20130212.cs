using TormeRa.Model.Assemblee;
using DevExpress.Xpo;
using System.Linq;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130212 : IDbUpgrade
    {
        public double Versione => 20130212;

        public void Execute(UnitOfWork uow)
        {
            //Mette le assemblee già registrate come se senza verbale
            foreach (var ass in uow.Query<Assemblea>().ToList())
            {
                // Every meeting already stored is marked as having no minutes.
                ass.NoVerbale = true;
            }
        }
    }
}
