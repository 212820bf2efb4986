/*
 * Upgrade step 20130729 that copies province data into Comune and then removes the Provincia and
 * Regione tables. It first fills SiglaProvincia from the joined Provincia row, marks every Comune
 * as ITALIA, then relabels those whose province code is 999 as STATO ESTERO. Only after that
 * copying does it drop the foreign key, the index, the column and the tables.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130729 : IDbUpgrade
    {
        public double Versione => 20130729;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE c  " +
                                "SET c.SiglaProvincia = p.SiglaAutomobilistica " +
                                "FROM Comune c " +
                                "INNER JOIN Provincia p on c.Provincia = p.CodiceIstat");

            // This runs before the 999 update, so that update overrides the default for foreign
            // entries.
            uow.ExecuteNonQuery("UPDATE Comune SET Nazione = 'ITALIA'");

            uow.ExecuteNonQuery("UPDATE c  " +
                                "SET c.Nazione = 'STATO ESTERO' " +
                                "FROM Comune c " +
                                "INNER JOIN Provincia p on c.Provincia = p.CodiceIstat " +
                                "WHERE p.CodiceIstat = '999'");

            // An exception from any drop is caught and ignored, so later drops in this block are
            // skipped and Execute still returns normally.
            try
            {
                // The constraint and index go first because both depend on the Provincia column
                // that is dropped next.
                uow.ExecuteNonQuery("ALTER TABLE [dbo].[Comune] DROP CONSTRAINT [FK_Comune_Provincia]");
                uow.ExecuteNonQuery("DROP INDEX [iProvincia_Comune] ON [dbo].[Comune]");
                uow.ExecuteNonQuery("ALTER TABLE Comune DROP COLUMN Provincia");
                uow.ExecuteNonQuery("DROP TABLE Provincia");
                uow.ExecuteNonQuery("DROP TABLE Regione");
            }
            catch
            {
                // ignored
            }
        }
    }
}
