/*
 * Redefines DisposizioneMav.DescrizioneDelDebito as nullable nvarchar(2200) with a single raw SQL
 * statement.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
    public class DbUpgrade20160629 : IDbUpgrade
    {
        public double Versione => 20160629;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"ALTER TABLE DisposizioneMav ALTER COLUMN DescrizioneDelDebito nvarchar(2200) NULL");
        }
    }
}
