/*
 * For every Soggetto, marks as EmailMav the first email contact that is used for communications.
 */
using System.Linq;
using TormeRa.Common.Enums;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2017
{
    public class DbUpgrade20170102 : IDbUpgrade
    {
        public double Versione => 20170101;

        public void Execute(UnitOfWork uow)
        {
            foreach (var soggetto in uow.Query<Anagrafiche.Soggetto>())
            {
                var mail = soggetto.Contatti.Where(x => x.Tipologia == TipoContatto.Email && x.UtilizzaPerComunicazioni).ToList();
                // Only the first match in Contatti order is flagged. Subjects without such a
                // contact are skipped, and other contacts are left unchanged.
                if(mail.Any())mail[0].EmailMav = true;
            }
        }
    }
}
