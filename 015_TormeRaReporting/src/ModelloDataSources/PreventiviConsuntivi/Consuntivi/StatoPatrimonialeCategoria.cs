/*
 * Groups balance-sheet sections under one category, with a heading for each of the two columns.
 * The category totals sum the section totals on each read. The balancing amounts are worked out
 * from those category totals, not from the sections' own balancing amounts, so only the
 * category-level shortfall is added.
 */
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.ModelloDataSources.PreventiviConsuntivi.Consuntivi
{
    public class StatoPatrimonialeCategoria
    {
        public StatoPatrimonialeCategoria()
        {
            Sezioni = new List<StatoPatrimonialeSezione>();
        }

        public string Descrizione { get; set; }
        public List<StatoPatrimonialeSezione> Sezioni { get; set; }
        public string TitoloAttivita { get; set; }
        public string TitoloPassivita { get; set; }
        public decimal TotaleAttivita { get { return Sezioni.Sum(x => x.TotaleAttivita); } }
        public decimal TotalePassivita { get { return Sezioni.Sum(x => x.TotalePassivita); } }

        public decimal PareggioAttivita
        {
            get
            {
                return TotaleAttivita < TotalePassivita ? TotalePassivita - TotaleAttivita : 0;
            }
        }

        /// <summary>
        /// Example: attività 200 and passività 80 give 120 here, 0 in PareggioAttivita, and 200 in
        /// TotPareggioPassivita.
        /// </summary>
        public decimal PareggioPassivita
        {
            get
            {
                return TotalePassivita < TotaleAttivita ? TotaleAttivita - TotalePassivita : 0;
            }
        }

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
    }
}
