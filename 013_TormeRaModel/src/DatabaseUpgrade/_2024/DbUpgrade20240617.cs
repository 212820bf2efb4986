/*
 * Fills StudioAmministratori.StampaTestoIniziale with a fixed default sentence where it is null,
 * but only if that column exists. The UPDATE runs through sp_executesql so the batch compiles even
 * without the column, and any error is discarded. The doubled quotes inside the dynamic string
 * become single quotes around the text.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2024
{
    public class DbUpgrade20240617 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20240617;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                uow.ExecuteNonQuery(@"IF EXISTS(SELECT 1 FROM sys.columns WHERE Name = N'StampaTestoIniziale' AND Object_ID = Object_ID(N'dbo.StudioAmministratori')) 
BEGIN 
    EXECUTE sp_executesql  N'UPDATE StudioAmministratori SET StampaTestoIniziale = ''Invio comunicazione come da documenti allegati.'' WHERE StampaTestoIniziale IS NULL' 
END");
            }
            catch
            {

            }
        }
    }
}
