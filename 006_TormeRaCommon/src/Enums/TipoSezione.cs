/*
 * Lists the sections of the program, most with a Description attribute holding a display label.
 * Assemblee, Letture, Sinistri, Subentri, Interventi and MAV have no such label.
 */
using System.ComponentModel;

namespace TormeRa.Common.Enums
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting one in the middle
    /// shifts the number of every later member.
    /// </summary>
    public enum TipoSezione
    {
        [Description("Modello 770")]
        Modello_770,
        [Description("Modello AC")]
        Modello_AC,
        [Description("Certificazione Unica")]
        Certificazione_Unica,
        [Description("Certificazione Beni Immobili")]
        Certificazione_Beni_Immobili,
        [Description("Certificazione Detrazione Fiscale")]
        Certificazione_Detrazione_Fiscale,
        [Description("Primi Solleciti")]
        Primi_Solleciti,
        [Description("Secondi Solleciti")]
        Secondi_Solleciti,
        [Description("Solleciti Successivi")]
        Solleciti_Successivi,
        [Description("Modello F24")]
        Modello_F24,
        Assemblee,
        Letture,
        Sinistri,
        Subentri,
        [Description("Dilazione Condomini")]
        Dilazioni_Condomini,
        Interventi,
        MAV,
        /// <summary>
        /// The label here is the number alone and does not repeat the member name.
        /// </summary>
        [Description("896")]
        Bollettini_896,
        [Description("Pratiche Legali")]
        Pratiche_Legali,
        [Description("Intestatari")]
        Intestatari,
        [Description("Documenti")]
        Documenti
    }
}
