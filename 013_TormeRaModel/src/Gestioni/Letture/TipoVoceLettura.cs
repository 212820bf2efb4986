using System.ComponentModel;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni.Letture {
    /// <summary>
    /// Tipi di voce di una lettura
    /// </summary>
    public enum TipoVoceLettura {
        /// <summary>
        /// Calcolo consumo come differenza tra valore iniziale e valore finaie
        /// </summary>
        [Description("Consumo [Iniziale - Finale]")]
        Normale = 0,
        /// <summary>
        /// Importo fisso per ogni intestatario
        /// </summary>
        [Description("Fisso x Intestatario")]
        FissoPerIntestatrio = 1,
        /// <summary>
        /// Importo fisso per ogni unità immobiliare
        /// </summary>
        [Description("Fisso x Unità")]
        FissoPerUnita = 2,
        /// <summary>
        /// Importo ripartito per una voce della tabella millesimale, senza coefficente
        /// </summary>
        [Description("Totale Ripartitio x Voce")]
        TotalePerVoce = 3,
        /// <summary>
        /// Importo calcolato tramite rapporto tra: [Iniziale - Finale] / DenominatreRapportoCoefficente
        /// </summary>
        [Description("Cofficiente")]
        Coefficente = 4,
        /// <summary>
        /// Importo calcolato direttamente dalla differenza tra valore finale e valore iniziale
        /// </summary>
        [Description("Consumo [Valore]")]
        Consumo = 5,
        /// <summary>
        /// Importo da attribuire ripartito per una voce della tabella millesimale
        /// </summary>
        [Description("Voce x Ripartizione")]
        RipartizioneValore = 6,
        /// <summary>
        /// LettureMultiple and TabellaMillesimale have no summary and keep explicit values 7 and 8.
        /// Keep those values if the enum is reordered.
        /// </summary>
        [Description("Letture Multiple")]
        LettureMultiple = 7,
        [Description("Tabella Millesimale")]
        TabellaMillesimale = 8
    }
}
