using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130402 : IDbUpgrade
    {
        public double Versione => 20130402;

        public void Execute(UnitOfWork uow)
        {
            //Riporta i verbali della seconda convocazione
            uow.ExecuteNonQuery("UPDATE Assemblea SET VerbaleSecondaConvocazione = Verbale");
            //Cancella i vecchi dati
            uow.ExecuteNonQuery("ALTER TABLE Assemblea DROP COLUMN Verbale, TipoSvolgimento");
        }
    }
}
