namespace TormeRa.Reporting.MergeHandlers
{
    /// <summary>
    /// Soggetti : per Fatture Ricevute, dove serve più di un record per soggetto, Intestatari: per la Familiare, deve esserci 1 record per soggetto, ElencoSoggetti: per le corrispondenze; mette in etichette separate soggetti dello stesso nominativo
    /// eliminando i nominativi doppi e indicando il grado di parentela
    /// </summary>
    public enum SoggettoMergingMode
    {
        /// <summary>
        /// Soggetti gives several records per subject, Intestatari one per subject, ElencoSoggetti
        /// separate labels without duplicate names.
        /// </summary>
        Soggetti,
        Intestatari,
        ElencoSoggetti
    }
}
