/*
 * Upgrade step 20130728 that changes both convocation venue columns on Assemblea to nullable
 * nvarchar(800) with ALTER COLUMN statements.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130728 : IDbUpgrade
    {
        public double Versione => 20130728;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("ALTER TABLE Assemblea ALTER COLUMN PrimaConvocazioneSede nvarchar(800) null");
            uow.ExecuteNonQuery("ALTER TABLE Assemblea ALTER COLUMN SecondaConvocazioneSede nvarchar(800) null");
        }
    }
}
