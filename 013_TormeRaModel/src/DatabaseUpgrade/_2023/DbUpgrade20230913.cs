/*
 * Drops the Priorita column from AutomatismoSuddivisioneSpesa when it exists. The sys.columns
 * check skips the drop on later runs, and any error, for example from a constraint still bound to
 * the column, is caught and discarded.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2023
{
    public class DbUpgrade20230913 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20230913;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                uow.ExecuteNonQuery(@"IF EXISTS(SELECT 1 FROM sys.columns WHERE Name = N'Priorita' AND Object_ID = Object_ID(N'dbo.AutomatismoSuddivisioneSpesa')) 
BEGIN 
    EXECUTE sp_executesql  N'ALTER TABLE AutomatismoSuddivisioneSpesa DROP COLUMN Priorita' 
END");
            }
            catch 
            {

            }
        }
    }
}
