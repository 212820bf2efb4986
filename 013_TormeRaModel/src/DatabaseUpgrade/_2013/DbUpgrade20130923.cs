/*
 * Upgrade step 20130923 that numbers each Sollecito by how many earlier reminders already touched
 * its installments, then sets TipoSollecito from that number. A reminder with no Rate entries
 * becomes number 1. Otherwise it takes, over its Rate entries, the highest count of reminders on
 * the same Rata generated strictly before it, plus one.
 */
using DevExpress.Xpo;
using System.Linq;
using TormeRa.Model.Gestioni.Solleciti;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130923 : IDbUpgrade
    {
        public double Versione => 20130923;

        public void Execute(UnitOfWork uow)
        {
            foreach (var sollecito in uow.Query<Sollecito>().Select(s => s).ToList())
            {
                if (sollecito.Rate.Count == 0)
                {
                    sollecito.NumeroSollecito = 1;
                    sollecito.TipoSollecito = TipoSollecito.Primo;
                }
                else
                {
                    // Example: if one Rata already had two reminders generated earlier, max is 2
                    // and this one becomes 3. A Rata with no reminders contributes 0.
                    var max = sollecito.Rate.Max(r => r.Rata.Solleciti.Any()
                                                          ? r.Rata.Solleciti.Count(sp =>
                                                              sp.Sollecito.DataGenerazione < sollecito.DataGenerazione)
                                                          : 0);
                    sollecito.NumeroSollecito = max + 1;
                    // 1 maps to Primo, 2 to Secondo, and 3 or more to Successivi.
                    switch (sollecito.NumeroSollecito)
                    {
                        case 1:
                            sollecito.TipoSollecito = TipoSollecito.Primo;
                            break;
                        case 2:
                            sollecito.TipoSollecito = TipoSollecito.Secondo;
                            break;
                        default:
                            sollecito.TipoSollecito = TipoSollecito.Successivi;
                            break;
                    }
                }
            }
        }
    }
}
