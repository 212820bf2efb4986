/*
 * Fund types numbered 1 to 4, each Description repeating the member name, with Fondi_Diversi shown
 * as "Fondi Diversi".
 */
using System.ComponentModel;

namespace TormeRa.Model.FattWeb
{
    public enum TipologiaCHAFondo
    {
        [Description("Banca")]
        Banca = 1,
        [Description("Erario")]
        Erario = 2,
        [Description("Fondi Diversi")]
        Fondi_Diversi = 3,
        [Description("Generico")]
        Generico = 4,
    }
}
