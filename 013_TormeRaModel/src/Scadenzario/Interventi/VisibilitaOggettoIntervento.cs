using TormeRa.Common.Attributes;
using System.ComponentModel;

namespace TormeRa.Model.Scadenzario.Interventi {
    /// <summary>
    /// ShortDescription gives the single-letter tag of each visibility level.
    /// </summary>
    public enum VisibilitaOggettoIntervento {
        [Description("Interno"), ShortDescription("I")]
        Interno=0,
        [Description("Fornitore"), ShortDescription("F")]
        Fornitore=1,
        [Description("Pubblico"), ShortDescription("P")]
        Pubblico=2
    }
}
