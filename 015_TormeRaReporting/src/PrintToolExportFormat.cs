using System.ComponentModel;

namespace TormeRa.Reporting
{
    /// <summary>
    /// Specifica il tipo di file in uscita per la stampa documenti (PrintWord)
    /// </summary>
    public enum PrintToolExportFormat
    {
        /// <summary>
        /// The Description text is what the user sees when choosing the format; the numeric values
        /// differ from MergeOutputFormat, so the two enums cannot be cast into each other.
        /// </summary>
        [Description("PDF")]
        Pdf = 0,
        [Description("Documento Modificabile (RTF)")]
        Rtf = 1,
        [Description("File di Excel (XLSX)")]
        Xlsx = 2
    }
}
