/*
 * Defines access levels as combinable flags, plus a kind for serialized objects.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using System;
using System.ComponentModel;

namespace TormeRa.ConfigModel
{
    /// <summary>
    /// Each higher level contains the bits of the lower ones: Scrittura 6 = 4|2 includes Lettura,
    /// and Amministrazione 14 = 8|6 includes Scrittura, while Nessuno 1 shares no bit with them.
    /// </summary>
    [Flags]
    public enum ClaimLevel
    {
        [Description("<no accesso>"), ShortDescription("-")]
        Nessuno = 1,
        [Description("Lettura"), ShortDescription("R")]
        Lettura = 2,
        [Description("Scrittura"), ShortDescription("W")]
        Scrittura = 6,
        [Description("Amministrazione"), ShortDescription("A")]
        Amministrazione = 14
    }

    public enum TipoOggettoSerializzato
    {
        Utente, Sistema
    }
}
