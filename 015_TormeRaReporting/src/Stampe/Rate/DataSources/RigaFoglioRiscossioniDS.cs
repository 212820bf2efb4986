/*
 * Turns one payment notice into a row of the collection sheet, copying its number, subject and
 * total and deriving the unit codes and per-gestione amounts from the rate it lists.
 */
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Avvisi;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    public class RigaFoglioRiscossioniDS
    {
        #region Properties

        public int NumeroAvviso { get; set; }
        public Soggetto Soggetto { get; set; }
        public List<ImportoGestioneFoglioRiscossioniDS> ImportiGestione { get; set; }
        public List<string> ElencoCodiciUnita { get; set; }

        public decimal TotaleAvviso { get; set; }

        #endregion

        #region Constructors

        public RigaFoglioRiscossioniDS(AvvisoPagamento avviso)
        {
            this.NumeroAvviso = avviso.NumeroAvviso;
            this.Soggetto = avviso.Soggetto;
            this.TotaleAvviso = avviso.TotaleAvviso;

            this.ElencoCodiciUnita = new List<string>();
            this.ElencoCodiciUnita = avviso.AvvisiRate.Select(a => a.Rata.Intestatario.CodiceUnitaInGestione).Distinct().ToList();

            // Amounts per gestione sum each rata's Residuo rather than its full total, so they
            // show what is still due.
            this.ImportiGestione = avviso.AvvisiRate.GroupBy(a => a.Rata.Intestatario.Gestione)
                .Select(aG => new ImportoGestioneFoglioRiscossioniDS(aG.Key, aG.Sum(x => x.Residuo))).ToList();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Recupera la concatenazione dei codici unità in gestione
        /// </summary>
        public string CodiciUnita
        {
            get
            {
                // Joins codes with " - ", e.g. A1 and B2 give "A1 - B2"; with no codes the column
                // shows a single dash.
                return ElencoCodiciUnita.Count > 0 ? ElencoCodiciUnita.Aggregate((current, next) => current + " - " + next) : "-";
            }
        }

        public decimal GetImportoGestione(Gestione gestione)
        {
            // Matches by Id rather than by reference; a gestione with no rata on this notice
            // yields zero.
            var iG = this.ImportiGestione.FirstOrDefault(x => x.Gestione.Id == gestione.Id);

            if (iG != null)
            {
                return iG.Importo;
            }

            return decimal.Zero;
        }

        #endregion
    }
}
