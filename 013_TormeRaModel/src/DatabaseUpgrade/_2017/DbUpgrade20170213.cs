/*
 * Sets TipologiaSoggetto to TIPO_1 on every ProspettoDetrazione. MoreLinq's ForEach runs directly
 * over the query, with no intermediate list.
 */
using TormeRa.Model.DetrazioniFiscali;
using DevExpress.Xpo;
using MoreLinq;

namespace TormeRa.Model.DatabaseUpgrade._2017
{
    public class DbUpgrade20170213 : IDbUpgrade
    {
        public double Versione => 20170213;

        public void Execute(UnitOfWork uow)
        {
            uow.Query<ProspettoDetrazione>().ForEach(x => x.TipologiaSoggetto = TipologiaSoggettoDetrazione.TIPO_1);
        }
    }
}
