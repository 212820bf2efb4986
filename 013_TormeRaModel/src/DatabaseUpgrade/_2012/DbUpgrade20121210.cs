/*
 * Upgrade step 20121210 sets SospendiRiconciliazione to 0 wherever it is NULL, in Pagamento,
 * Versamento and Movimento in turn.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2012
{
    public class DbUpgrade20121210 : IDbUpgrade
    {
        #region IDbUpgrade Members

        public double Versione
        {
            get { return 20121210; }
        }

        /// <summary>
        /// Nothing is caught or committed here, so a failing statement stops the ones after it and
        /// the exception reaches the caller.
        /// </summary>
        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery("UPDATE Pagamento SET SospendiRiconciliazione = 0 WHERE SospendiRiconciliazione IS NULL");
            uow.ExecuteNonQuery("UPDATE Versamento SET SospendiRiconciliazione = 0 WHERE SospendiRiconciliazione IS NULL");
            uow.ExecuteNonQuery("UPDATE Movimento SET SospendiRiconciliazione = 0 WHERE SospendiRiconciliazione IS NULL");
        }

        #endregion
    }
}
