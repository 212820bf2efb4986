/*
 * Enum naming who prepared a declaration: the taxpayer (1) or the party sending it (2); no member
 * is zero.
 */
using TormeRa.Common;
using System.ComponentModel;

namespace TormeRa.Model.AgenziaEntrate.AA5_6 {
    public enum TipoPredisposizione {
        [Description("Contribuente")]
        Contribuente = 1,
        
        [Description("Soggetto che la trasmette")]
        Soggetto_che_trasmette = 2,
    }
}
