/*
 * Moves the boolean SSL flags of StudioAmministratori into the Security columns with raw SQL, then
 * drops the old flag columns.
 */
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
    public class DbUpgrade20160216 : IDbUpgrade
    {
        public double Versione => 20160216;

        public void Execute(UnitOfWork uow)
        {
            uow.ExecuteNonQuery(@"UPDATE StudioAmministratori SET SmtpSecurity = 0 WHERE SmtpUseSsl = 0");
            uow.ExecuteNonQuery(@"UPDATE StudioAmministratori SET SmtpPecSecurity = 0 WHERE SmtpPecUseSsl = 0");
            uow.ExecuteNonQuery(@"UPDATE StudioAmministratori SET SmtpSecurity = 1 WHERE SmtpUseSsl = 1");
            uow.ExecuteNonQuery(@"UPDATE StudioAmministratori SET SmtpPecSecurity = 1 WHERE SmtpPecUseSsl = 1");
            // The drops must come after the updates, because the updates read these columns. Rows
            // whose flag is NULL are changed by no update.
            uow.ExecuteNonQuery(@"ALTER TABLE StudioAmministratori DROP COLUMN SmtpPecUseSsl");
            uow.ExecuteNonQuery(@"ALTER TABLE StudioAmministratori DROP COLUMN SmtpUseSsl");
        }
    }
}
