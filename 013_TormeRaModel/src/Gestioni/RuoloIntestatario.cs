/*
 * Roles an account holder can have, each with a full Description and a short code from
 * ShortDescription, such as "P/I" for ProprietarioInquilino.
 */
using System.ComponentModel;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Gestioni
{
    public enum RuoloIntestatario
    {
        /// <summary>
        /// Nessuno is 0, the default, and shows as "-" in short form.
        /// </summary>
        [Description("Nessuno")]
        [ShortDescription("-")]
        Nessuno = 0,

        [Description("Inquilino")]
        [ShortDescription("I")]
        Inquilino = 1,

        [Description("Proprietario")]
        [ShortDescription("P")]
        Proprietario = 2,

        /// <summary>
        /// Value 3 equals Inquilino | Proprietario numerically, but the enum has no Flags
        /// attribute, so it is its own member.
        /// </summary>
        [Description("Proprietario/Inquilino")]
        [ShortDescription("P/I")]
        ProprietarioInquilino = 3,

        [Description("Usufruttuario")]
        [ShortDescription("U")]
        Usufruttuario = 4,

        [Description("Nudo Proprietario")]
        [ShortDescription("N.P.")]
        NudoProprietario = 5,

        [Description("Leasing")]
        [ShortDescription("L")]
        Leasing = 6

    }
}
