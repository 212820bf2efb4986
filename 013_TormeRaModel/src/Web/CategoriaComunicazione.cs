/*
 * Message level: Livello1 is labelled global and Livello2 administrator.
 */
using System.ComponentModel;

namespace TormeRa.Model.Web {
    public enum CategoriaComunicazione {
        [Description("Globale")]
        Livello1 = 0,
        [Description("Amministratore")]
        Livello2 =1
    }
}
