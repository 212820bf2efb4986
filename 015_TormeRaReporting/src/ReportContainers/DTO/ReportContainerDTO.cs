/*
 * Copies the recipient, display name and source file from a SuiteReportDestinatarioSoggetto into a
 * flat object. The property unit is copied only for the container types listed in the switch.
 */
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.Stampe.BaseReports;

namespace TormeRa.Reporting.ReportContainers.DTO
{
    public class ReportContainerDTO
    {

        public ReportContainerDTO(SuiteReportDestinatarioSoggetto bollettino, string sourceFile, TipologiaReportContainer tipologiaReportContainer)
        {
            Destinatario = bollettino.Destinatario;

            DisplayName = bollettino.DisplayName;

            SourceFile = sourceFile;

            // Any other TipologiaReportContainer value matches no case and leaves UnitaImmobiliare
            // null, even when the source object carries one.
            switch (tipologiaReportContainer)
            {
                case TipologiaReportContainer.Avvisi:
                case TipologiaReportContainer.Preconsuntivi:
                case TipologiaReportContainer.Consuntivi:
                case TipologiaReportContainer.Solleciti:
                case TipologiaReportContainer.AvvisiVariazioniMillesimali:
                    UnitaImmobiliare = bollettino.UnitaImmobiliare;
                    break;
            }
        }

        public IDestinatarioReport Destinatario { get; set; }

     
        public string DisplayName { get; set; }
        public string SourceFile { get; set; }

        public Model.Condomini.UnitaImmobiliare UnitaImmobiliare { get; set; }
    }
}
