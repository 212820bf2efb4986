/*
 * Intervention states with explicit values. DaDefinire is -1, value 4 onwards covers assignment
 * and execution, and Chiuso keeps 3 although it is declared last. Declaration order is therefore
 * not value order.
 */
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario {
    public enum StatoIntervento {
        [Description("-")]
        DaDefinire=-1,
        [Description("Nuovo")]
        Nuovo=0,
        [Description("Rifiutata")]
        Rifiutata =1,
        [Description("Aperto")]
        Aperto =2,
        [Description("Assegnata")]
        Assegnata =4,
        [Description("Accettata, in corso")]
        AccettataInCorso =5,
        /// <summary>
        /// Shows the same "Rifiutata" label as value 1, so the two refusals can only be told apart
        /// by their value.
        /// </summary>
        [Description("Rifiutata")]
        RifiutataDalFornitore =6,
        [Description("Eseguito")]
        Eseguito =7,
        [Description("Chiuso")]
        Chiuso =3
    }
}
