/*
 * Redefines TabellaRiparto.Descrizione as nvarchar(800). No NULL clause is given, so SQL Server
 * sets nullability from the session default.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2017
{
    public class DbUpgrade20170905 : IDbUpgrade
    {
        public double Versione => 20170905;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE dbo.TabellaRiparto ALTER COLUMN Descrizione nvarchar(800) ");
        }
    }
}
