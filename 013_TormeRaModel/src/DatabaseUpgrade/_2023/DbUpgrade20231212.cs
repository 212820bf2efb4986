/*
 * Creates three nonclustered indexes, on Versamento.Data, Versamento.DataContabile and
 * Rata.DataScadenza, each also carrying Id through INCLUDE. Each CREATE sits in its own try with
 * an empty catch, so one that fails, for instance because its name is already taken, does not
 * prevent the others.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2023
{
    public class DbUpgrade20231212 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20231212;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                uow.ExecuteNonQuery("CREATE NONCLUSTERED INDEX IX_Versamento_Data ON dbo.Versamento (Data) INCLUDE (Id)");
            }
            catch 
            {

            }
            try
            {
                uow.ExecuteNonQuery("CREATE NONCLUSTERED INDEX IX_Versamento_DataContabile ON dbo.Versamento (DataContabile) INCLUDE (Id)");
            }
            catch
            {

            }
            try
            {
                uow.ExecuteNonQuery("CREATE NONCLUSTERED INDEX IX_Rata_DataScadenza ON dbo.Rata (DataScadenza) INCLUDE (Id)");
            }
            catch
            {

            }
        }
    }
}
