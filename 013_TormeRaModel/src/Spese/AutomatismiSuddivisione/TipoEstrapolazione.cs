/*
 * How a value is extracted after a search word. It can run to the end of the text, to a given
 * number of characters not counting the search word, or up to a second search term.
 */
using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Spese.AutomatismiSuddivisione {
    /// <summary>
    /// Tipo di estrapolazione del valore
    /// </summary>
    public enum TipoEstrapolazione
    {
        [Description("Estrapolazione fino alla fine")]
        FINO_ALLA_FINE = 0,
        [Description("Estrapolazione fino al numero di caratteri specificato (non conteggiare la parola di ricerca)")]
        FINO_A = 1,
        [Description("Estrapolazione fino al termine di ricerca specificato")]
        FINO_A_TERMINE_DI_RICERCA = 2,
    }
}
