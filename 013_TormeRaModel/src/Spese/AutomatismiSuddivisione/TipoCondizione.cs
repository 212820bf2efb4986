/*
 * How search codes are matched against an invoice: OR needs at least one word present, AND needs
 * every word present.
 */
using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Spese.AutomatismiSuddivisione {
    /// <summary>
    /// Tipi di condizione
    /// </summary>
    public enum TipoCondizione
    {
        [Description("Almeno un codice (parola) presente in fattura")]
        OR = 0,
        [Description("Tutti i codici (parole) presenti in fattura")]
        AND = 1,
    }
}
