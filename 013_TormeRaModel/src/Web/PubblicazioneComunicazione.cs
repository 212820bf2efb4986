/*
 * Whether a message is published per studio (0) or per condominium (1).
 */
using System.ComponentModel;

namespace TormeRa.Model.Web {
    public enum PubblicazioneComunicazione {
        [Description("per Studio")]
        Studi = 0,
        [Description("per Condominio")]
        Condomini =1
    }
}
