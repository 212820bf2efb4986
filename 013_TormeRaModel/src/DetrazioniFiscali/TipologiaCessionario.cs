/*
 * Kind of assignee for a tax credit transfer; values 1 to 3 match the code number at the start of
 * each Description.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using System.ComponentModel;

namespace TormeRa.Model.DetrazioniFiscali {
    /// <summary>
    /// No zero member, so an unset field holds none of the three types.
    /// </summary>
    public enum TipologiaCessionario {
        [Description("1 = Il cessionario è un fornitore dei beni e servizi necessari alla realizzazione dell'intervento")]
        TIPO_1 = 1,

        [Description("2 = Il cessionario è un altro soggetto privato, compresi gli istituti di credito e glialtri intermediari finanziari")]
        TIPO_2 = 2,

        [Description("3 = Il cessionario è un'impresa di assicurazione")]
        TIPO_3 = 3,
    }
}
