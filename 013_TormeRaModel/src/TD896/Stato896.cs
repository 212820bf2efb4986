/*
 * States of a TD896 slip. They have the same members, order and labels as StatoMav, so a value
 * maps one to one by number.
 */
using System.ComponentModel;

namespace TormeRa.Model.TD896 {
    public enum Stato896 {
        [Description("Preparato")]
        Preparato,
        [Description("Inviato")]
        Inviato,
        [Description("Reso al carico")]
        ResoAlCarico,
        [Description("Richiamato")]
        Richiamato,
        [Description("Pagato")]
        Pagato,
        [Description("Radiato")]
        Radiato,
        [Description("Pagato dopo radiazione")]
        PagatoDopoRadiazione,

    }
}
