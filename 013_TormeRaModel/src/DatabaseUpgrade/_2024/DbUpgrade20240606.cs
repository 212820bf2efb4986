/*
 * For Amministratore rows flagged IsPersonaGiuridica, folds Nome into Cognome and clears Nome,
 * ignoring any SQL error.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2024
{
    public class DbUpgrade20240606 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20240606;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            try
            {
                // Example: Cognome 'Alfa' and Nome 'Beta' give 'Alfa Beta'; if Cognome is NULL the
                // sum is NULL, so ISNULL falls back to Nome; if Nome is NULL or empty, Cognome is
                // left as it is.
                uow.ExecuteNonQuery(@"UPDATE Amministratore
                                        SET Cognome = ISNULL(Cognome + IIF(ISNULL(Nome, '') <> '',  ' ' + Nome, ''), Nome), Nome = NULL
                                        WHERE IsPersonaGiuridica = 1");
            }
            catch
            {

            }
        }
    }
}
