/*
 * Models an income statement as rows of expenses and revenues, computing totals and the balancing
 * amount from the current Righe on each read. The balancing amount sits on the smaller side so
 * both columns reach the larger total, and OrdinaRighe merges, sorts and prunes the rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class ContoEconomico
    {
        public ContoEconomico()
        {
            Righe = new List<ContoEconomicoRiga>();
        }

        public string Descrizione { get; set; }
        public List<ContoEconomicoRiga> Righe { get; set; }
        public decimal TotaleSpese { get { return Righe.Sum(x => x.Spese); } }
        public decimal TotaleRicavi { get { return Righe.Sum(x => x.Ricavi); } }

        /// <summary>
        /// Example: spese 100 and ricavi 150 give 50 here and 0 in PareggioRicavi; equal totals
        /// give 0 on both sides.
        /// </summary>
        public decimal PareggioSpese
        {
            get
            {
                return TotaleSpese < TotaleRicavi ? TotaleRicavi - TotaleSpese : 0;
            }
        }

        public decimal PareggioRicavi
        {
            get
            {
                return TotaleRicavi < TotaleSpese ? TotaleSpese - TotaleRicavi : 0;
            }
        }

        /// <summary>
        /// Zero unless this side was short; then it equals the larger total, e.g. 100 + 50 = 150.
        /// </summary>
        public decimal TotPareggioSpese
        {
            get
            {
                return PareggioSpese > 0 ? TotaleSpese + PareggioSpese : 0;
            }
        }

        public decimal TotPareggioRicavi
        {
            get
            {
                return PareggioRicavi > 0 ? TotaleRicavi + PareggioRicavi : 0;
            }
        }

        public void OrdinaRighe()
        {
            // Rows sharing a description collapse into one row whose amounts are the group sums.
            var righeConSomma =
                (from r in Righe
                 group r by r.Descrizione into rG
                 select new ContoEconomicoRiga
                 {
                     Descrizione = rG.Key,
                     Spese = rG.Sum(x => x.Spese),
                     Ricavi = rG.Sum(x => x.Ricavi)
                 }).ToList();


            Righe = righeConSomma.OrderBy(x => x.Descrizione).ToList();

            // Pruning runs after summing, so rows that cancel out, such as 10 and -10 under one
            // description, are dropped too.
            Righe.RemoveAll(x => x.Spese == 0 && x.Ricavi == 0);
        }
    }
}
