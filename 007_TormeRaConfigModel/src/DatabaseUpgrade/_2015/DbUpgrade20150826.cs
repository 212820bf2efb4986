/*
 * Schema step at version 20150826 that moves data between Installazione columns and then removes
 * the old column.
 */
using DevExpress.Xpo;

namespace TormeRa.ConfigModel.DatabaseUpgrade._2015
{
    public class DbUpgrade20150826 : IDbUpgrade
    {
        public double Versione
        {
            get { return 20150826; }
        }

        public void Execute(UnitOfWork uow)
        {
            // This copy must run before the drop below, since the WebTemaMultistudio values are
            // lost once the column is gone; every row also gets WebTemplate 'default'.
            uow.ExecuteNonQuery("UPDATE Installazione SET WebSkinColor = WebTemaMultistudio, WebTemplate = 'default'");
            uow.ExecuteNonQuery("ALTER TABLE Installazione DROP COLUMN WebTemaMultistudio");
        }
    }
}
