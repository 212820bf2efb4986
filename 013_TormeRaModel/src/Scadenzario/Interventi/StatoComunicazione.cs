/*
 * Read state of an intervention message, numbered 0 to 3: sent, to read, being read, read.
 */
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario.Interventi {
    public enum StatoComunicazione {
        [Description("Inviata")]
        Inviata=0,
        [Description("Da leggere")]
        DaLeggere =1,
        [Description("In lettura")]
        InLettura =2,
        [Description("Letta")]
        Letta =3
    }
}
