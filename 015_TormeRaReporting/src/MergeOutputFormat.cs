namespace TormeRa.Reporting
{
    /// <summary>
    /// Specifica il tipo di file in uscita dal merge 
    /// </summary>
    public enum MergeOutputFormat
    {
        /// <summary>
        /// Documento formato RTF
        /// </summary>
        Rtf = 0,
        /// <summary>
        /// Documento formato PDF
        /// </summary>
        Pdf = 1,
        /// <summary>
        /// Documento formato WORD
        /// </summary>
        OpenXml = 2
    }
}
