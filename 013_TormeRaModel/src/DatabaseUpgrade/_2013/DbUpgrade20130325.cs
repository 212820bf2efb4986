/*
 * Upgrade step 20130325 that clears PubblicazioneWeb on every Fornitore row with one raw SQL
 * update.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130325 : IDbUpgrade
    {
        public double Versione => 20130325;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Fornitore SET PubblicazioneWeb = 0");
        }
    }
}
