/*
 * Adds three nonclustered indexes: one on Rata.DataScadenza and two on Versamento, for
 * DataContabile and for Data. Neither an existence check nor a catch surrounds them, so if an
 * index name is already taken the exception propagates.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;

namespace TormeRa.Model.DatabaseUpgrade._2023
{
    public class DbUpgrade20230330 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20230328;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"CREATE NONCLUSTERED INDEX [ix_DataScadenzaRata] ON [dbo].[Rata]([DataScadenza] ASC)");
            uow.ExecuteNonQuery(@"CREATE NONCLUSTERED INDEX [ix_dataVersamento] ON [dbo].[Versamento] ([DataContabile] ASC)");
            uow.ExecuteNonQuery(@"CREATE NONCLUSTERED INDEX [ix_Versamento_data] ON [dbo].[Versamento]([Data] ASC)");
        }
    }
}
