/*
 * Classifies the subject of a tax deduction, with Description texts that begin with a digit.
 */
using System.ComponentModel;

namespace TormeRa.Model.DetrazioniFiscali
{
    public enum TipologiaSoggettoDetrazione
    {
        /// <summary>
        /// The digit opening each Description matches the member's value, not the number in its
        /// name: TIPO_1 is 0.
        /// </summary>
        [Description("0 = Proprietario")]
        TIPO_1 = 0,
        [Description("1 = titolare di un diritto reale o personale di godimento  comunicato all’amministratore dal proprietario ")]
        TIPO_2 = 1,
        [Description("2 = Altro soggetto comunicato all'amministratore dal proprietario")]
        TIPO_3 = 2
    }
}
