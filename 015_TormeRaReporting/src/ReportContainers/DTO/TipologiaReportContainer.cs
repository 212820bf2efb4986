/*
 * Kinds of report container, with numbering that starts at 1 rather than 0.
 */
namespace TormeRa.Reporting.ReportContainers.DTO
{
    public enum TipologiaReportContainer
    {
        BollettinoMavSondrio = 1,
        BollettinoMavBCC = 2,
        BollettinoMavIntesa = 3,
        BollettinoMavUBI = 4,
        BollettinoMavBPM = 5,
        /// <summary>
        /// Avvisi implicitly takes 6, after BollettinoMavBPM = 5.
        /// </summary>
        Avvisi,
        Preconsuntivi,
        Consuntivi,
        Solleciti,
        AvvisiVariazioniMillesimali
    }
}
