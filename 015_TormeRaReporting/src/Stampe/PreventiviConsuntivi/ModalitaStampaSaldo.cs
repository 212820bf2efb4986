using System.ComponentModel;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi
{
    /// <summary>
    /// Modalità di stampa dei saldi precedenti
    /// </summary>
    public enum ModalitaStampaSaldo
    {
        /// <summary>
        /// Saldi mostrati in un'unica colonna
        /// </summary>
        [Description( "Colonna unica per saldo" )]
        Compatta = 0,
        /// <summary>
        /// Saldi mostrati in colonne affiancate multiple. Una per ogni tipologia (Acconto, Consuntivo)
        /// </summary>
        [Description( "1 Colonna per tipo saldo" )]
        Estesa = 1,
        /// <summary>
        /// Saldi mostrati in colonne affiancate multiple. Una per ogni gestione.
        /// </summary>
        [Description( "1 Colonna per gestione" )]
        Dettagliata = 2
    }
}
