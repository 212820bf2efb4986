/*
 * Prints lists of DistintaGestioneIncassi records as reports. Each entry point creates a new print
 * config with its own title and lets the user edit it in a ConfiguraStampaDialog. Only on OK does
 * it wrap each record in a DistintaGestioneIncassiDS and pass the report to
 * GenericReportManager.ShowReport.
 */
using System.Collections.Generic;
using System.Linq;
using TormeRa.Model.Movimenti;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.GestioneIncassi
{
    public static class GestioneIncassiPrintUtils
    {
        #region Distinta Gestione Incassi

        public static void StampaDistinta(List<TormeRa.Model.Movimenti.DistintaGestioneIncassi> distinte)
        {
            // Null or empty input returns at once, with no dialog.
            if (distinte == null || distinte.Count == 0) return;

            var printConfig = new DistitnaGestioneIncassiPrintConfig();
            printConfig.Titolo = "Distinta versamento incassi";

            // The same config object goes to the dialog and then to the report, so the user's
            // changes reach the printout.
            var stampaDialog = new ConfiguraStampaDialog<DistitnaGestioneIncassiPrintConfig>(printConfig);
            // Any result other than OK, such as cancel, ends without a report.
            if (stampaDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GenericReportManager.ShowReport(
                    new DistintaGestioneIncassi(
                        distinte.Select(x => new DistintaGestioneIncassiDS(x)).ToList(),
                        printConfig
                    )
                );
            }
        }

        public static void StampaDistintaFondoCassa(List<TormeRa.Model.Movimenti.DistintaGestioneIncassi> distinte)
        {
            if (distinte == null || distinte.Count == 0) return;

            // Filtro per assicurarmi che le distinte abbiano il FondoDestinazioneCassa valorizzato
            if (distinte.All(d => d.FondoDestinazioneCassa == null))
            {
                // The message appears only when no record has a cash fund; a mixed list goes on to
                // the dialog.
                Msg.Information("Le distinte selezionate non utilizzano il fondo cassa contanti");
                return;
            }

            var printConfig = new DistitnaGestioneIncassiPrintConfig();
            printConfig.Titolo = "Distinta versamento incassi a cassa contanti";

            var stampaDialog = new ConfiguraStampaDialog<DistitnaGestioneIncassiPrintConfig>(printConfig);
            if (stampaDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Records without a FondoDestinazioneCassa are dropped here, so if three are
                // selected and one lacks it, two rows reach the report.
                GenericReportManager.ShowReport(
                    new DistintaGestioneIncassiFondoCassa(
                        distinte.Where(d => d.FondoDestinazioneCassa != null).Select(x => new DistintaGestioneIncassiDS(x)).ToList(),
                        printConfig
                    )
                );
            }
        }

        #endregion
    }
}
