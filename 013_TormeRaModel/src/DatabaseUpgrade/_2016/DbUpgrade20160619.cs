/*
 * Rotates three values in rows 4 and 5 of ProspettoSX for every Modello770_2016. Example: with
 * SX4_3=a, SX4_4=b and SX4_5=c, the result is SX4_3=b, SX4_4=c and SX4_5=a.
 */
using System.Linq;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2016
{
    public class DbUpgrade20160619 : IDbUpgrade
    {
        public double Versione => 20160619;

        public void Execute(UnitOfWork uow)
        {
            foreach (var modello770 in uow.Query<AgenziaEntrate.M770.A2016.Modello770_2016>().ToList())
            {
                // The old _3 value is saved first, because the next assignment overwrites it. Each
                // run rotates once more and does not restore the values.
                var sbag43 = modello770.ProspettoSX.SX4_3;
                modello770.ProspettoSX.SX4_3 = modello770.ProspettoSX.SX4_4;
                modello770.ProspettoSX.SX4_4 = modello770.ProspettoSX.SX4_5;
                modello770.ProspettoSX.SX4_5 = sbag43;

                var sbag53 = modello770.ProspettoSX.SX5_3;
                modello770.ProspettoSX.SX5_3 = modello770.ProspettoSX.SX5_4;
                modello770.ProspettoSX.SX5_4 = modello770.ProspettoSX.SX5_5;
                modello770.ProspettoSX.SX5_5 = sbag53;
            }
        }
    }
}
