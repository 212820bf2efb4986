/*
 * Upgrade step 20130917 that builds each LetturaVoce's Formula from its comma-separated
 * RiferimentoVoce codes, joining the trimmed codes with " + ".
 */
using System.Linq;
using TormeRa.Model.Gestioni.Letture;
using DevExpress.Xpo;

namespace TormeRa.Model.DatabaseUpgrade._2013
{
    public class DbUpgrade20130917 : IDbUpgrade
    {
        public double Versione => 20130917;

        /// <summary>
        /// Splits RiferimentoVoce on commas and trims each part; null or blank input gives an empty
        /// array.
        /// </summary>
        private string[] GetCodiciRiferimento(LetturaVoce item)
        {
            if (string.IsNullOrWhiteSpace(item.RiferimentoVoce))
            {
                return new string[0];
            }

            return item.RiferimentoVoce.Split(',').Select(x => x.Trim()).ToArray();
        }

        public void Execute(UnitOfWork uow)
        {
            foreach (var voce in uow.Query<LetturaVoce>().Select(v => v).ToList())
            {
                var codici = GetCodiciRiferimento(voce);
                // Entries with no codes keep their Formula, and this guard keeps Aggregate from
                // throwing on an empty sequence.
                if (codici.Length > 0)
                {
                    // For example " A1, B2 ,C3" becomes "A1 + B2 + C3".
                    voce.Formula = codici.Select(x => $"{x}").Aggregate((cur, next) => cur + " + " + next);
                }
            }
        }
    }
}
