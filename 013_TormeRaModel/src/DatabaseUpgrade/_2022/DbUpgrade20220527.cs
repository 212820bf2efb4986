/*
 * Resizes three nullable text columns on the CHA_ invoice tables: Descrizione on
 * CHA_FattureScadenzeArticoli to 1000 characters, and Note on CHA_FatturaAttiva and
 * CHA_FatturaPassiva to 400. The statements run in order without a catch, so a failure stops the
 * step and propagates to the caller.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2022
{
    public class DbUpgrade20220527 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20220527;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE CHA_FattureScadenzeArticoli ALTER COLUMN Descrizione nvarchar(1000) null");
            uow.ExecuteNonQuery(@"ALTER TABLE CHA_FatturaAttiva ALTER COLUMN Note nvarchar(400) null");
            uow.ExecuteNonQuery(@"ALTER TABLE CHA_FatturaPassiva ALTER COLUMN Note nvarchar(400) null");
        }
    }
}
