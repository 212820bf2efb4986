/*
 * Plain mutable holder of TipologiaIntervento, ProgressivoCondominioMinimo and
 * InvioPerProprioConto, the last defaulting to false.
 */
using TormeRa.Common.Attributes;
using DevExpress.Xpo;

namespace TormeRa.Model.Tracciati.Telematico
{
    public class TracciatoTelematicoDialogModel
    {
        public int TipologiaIntervento { get; set; }
        public int ProgressivoCondominioMinimo { get; set; }
        public bool InvioPerProprioConto { get; set; } = false;
    }
}
