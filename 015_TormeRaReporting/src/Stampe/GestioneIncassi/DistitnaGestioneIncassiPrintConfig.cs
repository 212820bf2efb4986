/*
 * Print settings for the distinta reports, adding nothing to the inherited GenericPrintConfig.
 */
namespace TormeRa.Reporting.Stampe.GestioneIncassi
{
    public class DistitnaGestioneIncassiPrintConfig : PrintConfig.GenericPrintConfig
    {
        public DistitnaGestioneIncassiPrintConfig()
        {
        }
    }
}
