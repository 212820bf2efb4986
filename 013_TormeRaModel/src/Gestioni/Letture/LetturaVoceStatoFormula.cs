/*
 * Three formula states of a reading entry (none, compiled or error), each with a Description
 * label.
 */
using DevExpress.Xpo;
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Letture {
    public enum LetturaVoceStatoFormula {
        [Description("Nessuna formula")]
        Assente,
        [Description("Compilata")]
        Compilata,
        [Description("Errore")]
        Errore
    }
}
