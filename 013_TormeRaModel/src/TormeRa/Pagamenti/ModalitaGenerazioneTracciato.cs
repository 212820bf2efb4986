/*
 * Lists the ways payment transfer files can be produced, and each value carries a Description
 * whose prefix names its format family: CBI, SEPA or ENTRATEL.
 */
namespace TormeRa.Pagamenti
{
    using System.ComponentModel;

    public enum ModalitaGenerazioneTracciato
    {
        /// <summary>
        /// Normale is the first member, so it has value zero and is the default of any unassigned
        /// field of this type.
        /// </summary>
        [Description("CBI: Un tracciato per ogni elemento")]
        Normale,
        [Description("CBI: Un tracciao per ogni coppia SIA MITTENTE / ABI RICEVENTE")]
        RaggruppaMittente,
        [Description("CBI: Un tracciato unico contenente tuttgli elementi (formalmente errato rispetto alle spcifiche CBI)")]
        FileUnico,
        [Description("CBI: Archivio compresso (zip) contenente i singoli tracciati")]
        ArchivioZip,
        [Description("SEPA: Bonifico sepa generico (un file per ogni bonifico)")]
        Sepa,
        [Description("SEPA: Bonifico sepa emolumenti (un file per ogni bonifico)")]
        SepaEmolumenti,
        [Description("ENTRATEL: F24 specifiche Entratel")]
        Entratel,
    }
}
