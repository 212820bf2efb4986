/*
 * Upgrade step 20130228 that, for each StudioAmministratori, turns on email sending when a
 * communications address is set and assigns default SMTP ports.
 */
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using System.Linq;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130228 : IDbUpgrade
    {
        public double Versione => 20130228;

        public void Execute(UnitOfWork uow)
        {
            foreach (var studio in uow.Query<StudioAmministratori>().ToList())
            {
                // Null or whitespace-only addresses leave AbilitaInvioEmail as it was.
                if(!string.IsNullOrWhiteSpace(studio.EmailComunicazioni))
                {
                    studio.AbilitaInvioEmail = true;
                }

                // Both ports are overwritten on every record, whatever the email check found.
                studio.SmtpPort = 25;
                studio.SmtpPecPort = 465;
            }
        }
    }
}
