/*
 * Balance kinds ordinary, extraordinary and heating, with values 0 to 2, matching TipoGestione.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.Intestatari
{
    public enum TipoSaldo
    {
        [Description("Ordinario")]
        Ordinario = 0,

        [Description("Straordinario")]
        Straordinario = 1,

        [Description("Riscaldamento")]
        Riscaldamento = 2,
    }
}
