/*
 * How instalments are computed: Arrotondamento (0) rounds and Troncamento (1) truncates.
 */
using System.ComponentModel;

namespace TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi {
    public enum MetodoCalcoloRate {
        [Description("Arrotondamento")]
        Arrotondamento=0,
        [Description("Troncamento")]
        Troncamento=1
    }
}
