/*
 * Picks how reading bands are used: Normali computes with the band criterion, while Esclusive
 * reports a single value.
 */
using System.Drawing.Drawing2D;
using System.ComponentModel;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni.Letture {
    public enum ModalitaFasceLettura {
        [Description("Normali (calcolo appilcando creitrio face)")]
        Normali,
        [Description("Esclusive (riporta singolo valore)")]
        Esclusive,
    }
}
