/*
 * Redefines StudioAmministratori.WebIdentificativo as nullable nvarchar(200). SQL Server rejects
 * the ALTER if a stored value is longer.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
    public class DbUpgrade20160315 : IDbUpgrade
    {
        public double Versione => 20160315;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE StudioAmministratori ALTER COLUMN WebIdentificativo nvarchar(200) NULL");
        }
    }
}
