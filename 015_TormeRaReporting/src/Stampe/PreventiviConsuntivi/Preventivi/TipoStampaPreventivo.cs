/*
 * Print types for the budget, each labelled with a Description for display.
 */
using System.ComponentModel;
using TormeRa.Utils;

namespace TormeRa.Reporting.Stampe.PreventiviConsuntivi.Preventivi
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no member. Each Accorpato variant
    /// comes right after its base print.
    /// </summary>
    public enum TipoStampaPreventivo
    {
        [Description( "Preventivo" )]
        Preventivo = 1,
        [Description( "Prospetto Riparto" )]
        ProspettoRiparto = 2,
        [Description( "Prospetto Riparto Accorpato" )]
        ProspettoRipartoAccorpato = 3,
        [Description( "Prospetto Rate" )]
        ProspettoRate = 4,
        [Description( "Prospetto Rate Accorpato" )]
        ProspettoRateAccorpato = 5,
        [Description( "Preventivo Tabella" )]
        PreventivoTabella = 6,
        [Description( "Riepilogo versamenti" )]
        RiepilogoVersamenti = 7
    }
}
