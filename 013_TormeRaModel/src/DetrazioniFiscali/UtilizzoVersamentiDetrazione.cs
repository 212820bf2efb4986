/*
 * Chooses whether all payments count, or only those made on instalments that are in the deduction.
 */
using System.ComponentModel;

namespace TormeRa.Model.DetrazioniFiscali
{
    public enum UtilizzoVersamentiDetrazione
    {
        [Description("Tutti i versamenti")]
        Tutti = 0,
        [Description("Solo su rate in detrazione")]
        RateInDetrazione = 1
    }
}
