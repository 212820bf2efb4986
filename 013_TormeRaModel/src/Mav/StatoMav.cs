/*
 * States of a MAV slip, from prepared and sent through returned, recalled, paid and written off to
 * paid after write-off. Each state has a Description label.
 */
using System.ComponentModel;
using TormeRa.Common.Attributes;
namespace TormeRa.Model.Mav {
    public enum StatoMav {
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
