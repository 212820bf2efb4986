/*
 * Sets LogInviiMavDettaglio.CampoNonDisponibile to a nullable nvarchar(6); an existing value
 * longer than six characters makes the ALTER fail and throw.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2023
{
    public class DbUpgrade20230606 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20230606;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE dbo.LogInviiMavDettaglio ALTER COLUMN CampoNonDisponibile nvarchar(6) null");
        }
    }
}
