/*
 * Changes ContoCorrente.Aut1 to nvarchar(3); any error from the ALTER, such as existing data too
 * long for three characters, is caught and discarded so the step completes.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2019
{
    public class DbUpgrade20190718 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20190718;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                uow.ExecuteNonQuery(@"ALTER TABLE dbo.ContoCorrente ALTER COLUMN Aut1 nvarchar(3) ");
            }
            catch(Exception ex)
            {
                var s = ex.Message;
            }
        }
    }
}
