/*
 * Kinds of row in a fund statement, each with a full label and a short code for compact views;
 * Saldo is zero, so an unset row kind reads as a balance.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using System.ComponentModel;

namespace TormeRa.Model.Condomini.Fondi {
    public enum TipoRigaEstrattoconto {
        [Description("Saldo")]
        [ShortDescription("S")]
        Saldo = 0,

        [Description("Movimento")]
        [ShortDescription("M")]
        Movimento,

        [Description("Versamento")]
        [ShortDescription("V")]
        Versamento,

        [Description("Pagamento")]
        [ShortDescription("P")]
        Pagamento,

        /// <summary>
        /// Automatic monthly balance, kept apart from a plain Saldo; its short code 's.m.' is
        /// lowercase, unlike the others.
        /// </summary>
        [Description("Saldo Mensile")]
        [ShortDescription("s.m.")]
        SaldoMensileAutomatico,
    }
}
