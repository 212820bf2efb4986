/*
 * Fills CategoriaIntervento.NonVisibileCondomini with 0 wherever it is null, in one SQL statement
 * that runs as this IDbUpgrade step's Execute.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2018
{
    public class DbUpgrade20180101 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20180101;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"update CategoriaIntervento set NonVisibileCondomini = 0 where NonVisibileCondomini is null");
        }
    }
}
