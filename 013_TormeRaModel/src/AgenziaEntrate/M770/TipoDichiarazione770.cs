/*
 * Enum for the kind of 770 declaration: complete (zero, the default) or self-employment only.
 */
using TormeRa.Common;
using System.ComponentModel;

namespace TormeRa.Model.AgenziaEntrate.M770 {
    public enum TipoDichiarazione770 {
        [Description("Completa")]
        COMPLETA = 0,

        [Description("Lavoro Autonomo")]
        LAVORO_AUTONOMO
    }
}
