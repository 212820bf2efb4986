/*
 * Archives a print as a condominium document. ArchiviaReport renders the report if needed, exports
 * it to a temporary PDF and passes it to ArchiviaPdf. ArchiviaPdf seeds an ArchiviatoreDocumenti,
 * lets the user confirm, and saves the file with manual archiving mode.
 */
using System.IO;
using TormeRa.Model.Condomini;
using TormeRa.Model.Documenti;
using DevExpress.XtraReports.UI;

namespace TormeRa.Utils
{
    /// <summary>Archiving of prints among a condominium's documents (the user confirms title and category).</summary>
    public static class DocumentiUtils
    {
        /// <summary>The report, exported to PDF, archived under its display name.</summary>
        public static bool ArchiviaReport(Condominio condominio, XtraReport report)
        {
            // Pages are generated only when none exist yet, so a document that is already built is
            // exported as it is.
            if (report.Pages.Count == 0)
                report.CreateDocument();
            var file = FileUtils.GetTempFile(".pdf");
            report.ExportToPdf(file);
            return ArchiviaPdf(condominio, file, report.DisplayName);
        }

        public static bool ArchiviaPdf(Condominio condominio, string file, string titolo)
        {
            // Returns false for a missing condominium or a path that does not exist, before any
            // dialog is shown.
            if (condominio == null || !File.Exists(file))
                return false;
            var archiviatore = new ArchiviatoreDocumenti(condominio);
            archiviatore.ImpostazioniPredefinite.Titolo = titolo;
            // A null current user leaves the name empty in this note.
            archiviatore.ImpostazioniPredefinite.Note = $"Archiviato da {SuiteApp.CurrentUtente?.Descrizione} il {DateTime.Now:dd/MM/yyyy HH:mm}";
            if (!archiviatore.ConfiguraArchiviazione())
                return false;
            var info = archiviatore.GetInfoArchiviazione();
            // The file name is the title, or "documento" when the title is null, cleaned by
            // FileUtils.
            info.NomeFile = FileUtils.RimuoviCaratteriNonValidiDaNomeFile(titolo ?? "documento");
            info.FileInfo = new FileInfo(file);
            info.InvioModalitaArchiviazione = ModalitaArchiviazione.Manuale;
            return archiviatore.ArchiviaDocumento(info);
        }
    }
}
