/*
 * Upgrade step 20130402.1 that widens the stored version column and rebuilds the two
 * verbal-present flags on Assemblea from whether each verbal column is filled.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130402_1 : IDbUpgrade
    {
        public double Versione => 20130402.1;

        public void Execute(UnitOfWork uow)
        {
            // Versione must hold a float so that a fractional version such as 20130402.1 can be
            // stored.
            uow.ExecuteNonQuery("ALTER TABLE DatabaseVersion ALTER COLUMN Versione float");

            // Both flags are reset first, so rows whose verbal column is NULL end up at 0.
            uow.ExecuteNonQuery("UPDATE Assemblea SET VerbalePrimaConvocazionePresente = 0, VerbaleSecondaConvocazionePresente = 0");

            uow.ExecuteNonQuery("UPDATE Assemblea SET VerbalePrimaConvocazionePresente = 1 WHERE VerbalePrimaConvocazione IS NOT NULL");

            uow.ExecuteNonQuery("UPDATE Assemblea SET VerbaleSecondaConvocazionePresente = 1 WHERE VerbaleSecondaConvocazione IS NOT NULL");
        }
    }
}
