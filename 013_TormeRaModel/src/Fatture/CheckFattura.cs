/*
 * Who an invoice check is attributed to, with a long Description and an abbreviated
 * ShortDescription for each member.
 */
using System.ComponentModel;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.Fatture
{
    public enum CheckFattura
    {
        /// <summary>
        /// NonAttribuito is 0, the default, and shows as a single space in both descriptions, never
        /// as an empty string.
        /// </summary>
        [Description(" ")]
        [ShortDescription(" ")]
        NonAttribuito = 0,// Descrizione vuota
        [Description("Uff.Tecnico")]
        [ShortDescription("Tec.")]
        Tecnico = 1,// Descrizione Tecnico
        [Description("Amministratore")]
        [ShortDescription("Amm.")]
        Amministratore = 2,// Descrizione Amministratore

    }
}
