using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Spese.AutomatismiSuddivisione {
    /// <summary>
    /// Specifica il tipo di automatismo di una registrazione
    /// Manuale : l'utente seleziona manualmente tutto, default assegnato all'avvio di qualsiasi registrazuine da anagrafica
    /// Automatica : viene valutat0 se la registrazuine ha un automatismo specifica per un soggetto in precedenza selezionata
    /// </summary>
    public enum TipoAutomatismo
    {
        /// <summary>
        /// MANUALE is the default at the start of any entry made from master data.
        /// </summary>
        [Description("Manuale")]
        MANUALE = 0,
        [Description("Automatica")]
        REGISTRAZIONE_AUTOMATICA = 1
    }

    /// <summary>
    /// Specifica il tipo di automatismo di una registrazione
    /// Manuale : l'utente seleziona manualmente tutto, default assegnato all'avvio di qualsiasi registrazuine da anagrafica
    /// Automatica : viene valutat0 se la registrazuine ha un automatismo specifica per un soggetto in precedenza selezionata
    /// Automatica modifictaa: viene utilizzata solo ed unicamente durante la fase di evasione delle fatture importate dall'xml
    /// </summary>
    public enum TipoAutomatismoEsteso
    {
        /// <summary>
        /// Same values as TipoAutomatismo plus value 2. Value 2 is used only while importing
        /// invoices from XML is being processed.
        /// </summary>
        [Description("Manuale")]
        MANUALE = 0,
        [Description("Automatica")]
        REGISTRAZIONE_AUTOMATICA = 1,
        [Description("Automatica modificata")]
        REGISTRAZIONE_AUTOMATICA_MODIFICATA = 2
    }
}
