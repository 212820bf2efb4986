namespace TormeRa.Reporting.DocGen
{
    /// <summary>
    /// Builds one document for each recipient starting from the same template.
    /// </summary>
    public interface IGeneratoreDocumenti
    {
        /// <summary>
        /// Indica se generare anche i documenti relativi ai destinatari aggiuntivi
        /// </summary>
        bool GeneraDestinatariAggiuntivi { get; set; }
        /// <summary>
        /// documentData holds the template content; the title is optional and defaults to an empty
        /// string.
        /// </summary>
        void GeneraDocumenti( byte[] documentData, string titolo = "" );
    }
}
