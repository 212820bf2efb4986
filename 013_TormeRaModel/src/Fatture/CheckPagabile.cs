/*
 * Pay or do-not-pay flag with identical Description and ShortDescription texts; the default 0
 * means Npaga.
 */
using System.ComponentModel;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Fatture
{
    public enum CheckPagabile
    {
        [Description("Non Pagare")]
        [ShortDescription("Non Pagare")]
        Npaga = 0,
        [Description("Pagare")]
        [ShortDescription("Pagare")]
        Paga = 1
    }
}
