/*
 * A balance-sheet section made of rows with assets and liabilities, using the same balancing rules
 * as ContoEconomico: totals are summed on each read, and the shortfall is added to the smaller
 * side. StatoPatrimonialeCategoria sums these section totals, so any change to Righe here also
 * moves the category figures.
 */
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class StatoPatrimonialeSezione
    {
        public StatoPatrimonialeSezione()
        {
            Righe = new List<StatoPatrimonialeSezioneRiga>();
        }

        public string Descrizione { get; set; }
        public List<StatoPatrimonialeSezioneRiga> Righe { get; set; }
        public decimal TotaleAttivita { get { return Righe.Sum(x => x.Attivita); } }
        public decimal TotalePassivita { get { return Righe.Sum(x => x.Passivita); } }

        public decimal PareggioAttivita
        {
            get
            {
                return TotaleAttivita < TotalePassivita ? TotalePassivita - TotaleAttivita : 0;
            }
        }

        public decimal PareggioPassivita
        {
            get
            {
                return TotalePassivita < TotaleAttivita ? TotaleAttivita - TotalePassivita : 0;
            }
        }

        /// <summary>
        /// Zero when this side needs no balancing, including when both totals are equal.
        /// </summary>
        public decimal TotPareggioAttivita
        {
            get
            {
                return PareggioAttivita > 0 ? TotaleAttivita + PareggioAttivita : 0;
            }
        }

        public decimal TotPareggioPassivita
        {
            get
            {
                return PareggioPassivita > 0 ? TotalePassivita + PareggioPassivita : 0;
            }
        }

        public void OrdinaRighe()
        {
            // Merges rows that share a description into one row with summed amounts, then replaces
            // Righe with a new list sorted by description.
            var righeConSomma =
                (from r in Righe
                 group r by r.Descrizione into rG
                 select new StatoPatrimonialeSezioneRiga
                 {
                     Descrizione = rG.Key,
                     Attivita = rG.Sum(x => x.Attivita),
                     Passivita = rG.Sum(x => x.Passivita)
                 }).ToList();


            Righe = righeConSomma.OrderBy(x => x.Descrizione).ToList();

            // Pruning after the sums also drops groups whose amounts cancel to zero.
            Righe.RemoveAll(x => x.Attivita == 0 && x.Passivita == 0);
        }
    }
}
