/*
 * Fills null flags on Sinistro and Sollecito with 0, copies each Sinistro's NumeroSinistro into
 * CodiceInternoSinistro, moves two legacy Sinistro columns into their replacements, and gives
 * every PolizzaAssicurativa a ScadenzaPolizzaAssicurativa built from its own Scadenza and Premio.
 * The SQL statements run directly against the database, while the object changes stay in the
 * UnitOfWork until it is committed.
 */
using DevExpress.Xpo;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;
using TormeRa.Model.Condomini.Sinistri;

namespace TormeRa.Model.DatabaseUpgrade._2018
{
    public class DbUpgrade20180322 : IDbUpgrade
    {
        public double Versione
        {
            get
            {
                return 20180322;
            }
        }

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"UPDATE Sinistro SET BloccoPrescrizioneInviato = 0 WHERE BloccoPrescrizioneInviato IS NULL");

            uow.ExecuteNonQuery(@"UPDATE Sollecito SET IncassoVerificato = 0 WHERE IncassoVerificato IS NULL");

            // Enumerating the XPQuery loads every Sinistro into the UnitOfWork, which tracks the
            // assignment below.
            foreach (var item in new XPQuery<Sinistro>(uow))
            {
                item.CodiceInternoSinistro = item.NumeroSinistro;
            }

            // The sys.columns check skips the block once NumeroProtocollo is gone, and
            // sp_executesql compiles each statement only when it runs, so the batch still parses
            // after the column has been dropped.
            uow.ExecuteNonQuery(@"IF EXISTS(SELECT 1 FROM sys.columns WHERE Name = N'NumeroProtocollo' AND Object_ID = Object_ID(N'dbo.Sinistro')) 
BEGIN 
    EXECUTE sp_executesql  N'UPDATE Sinistro SET Numero = NumeroProtocollo' 
    EXECUTE sp_executesql  N'ALTER TABLE Sinistro DROP COLUMN NumeroProtocollo' 
END");

            uow.ExecuteNonQuery(@"IF EXISTS(SELECT 1 FROM sys.columns WHERE Name = N'AnnoProtocollo' AND Object_ID = Object_ID(N'dbo.Sinistro')) 
BEGIN 
    EXECUTE sp_executesql  N'UPDATE Sinistro SET Protocollo = AnnoProtocollo' 
    EXECUTE sp_executesql  N'ALTER TABLE Sinistro DROP COLUMN AnnoProtocollo' 
END");

            // Each policy gets one new scadenza on every run, whatever scadenze it already holds.
            foreach (var item in new XPQuery<PolizzaAssicurativa>(uow))
            {
                var scadenza = new ScadenzaPolizzaAssicurativa(uow) { Polizza = item, Data = item.Scadenza, Valore = item.Premio };
                item.Scadenze.Add(scadenza);
            }
        }
    }
}
