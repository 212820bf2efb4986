/*
 * Contracts for report containers, which collect PdfReportInstance objects and describe their
 * source subject. Also small enums for bundle type and configuration action.
 */
using System.Collections.Generic;

namespace TormeRa.Reporting.ReportContainers
{
    public interface IReportContainer
    {
        List<PdfReportInstance> GetReports();
        void AddReport( PdfReportInstance report );
        string GetDescrizioneSoggettoOrigine();
    }

    public enum GenericReportBundleType
    {
        Condominio,
        Studio
    }

    public interface IConfigurazioneReport
    {
        ActionConfigurazioneReport Action { get; set; }
    }

    public enum ActionConfigurazioneReport
    {
        /// <summary>
        /// UNKNOWN is 0, the enum's default value.
        /// </summary>
        UNKNOWN,
        CONFIGURAZIONE_SOLLECITO,
        CONFIGURAZIONE_AVVISI,
    }
}
