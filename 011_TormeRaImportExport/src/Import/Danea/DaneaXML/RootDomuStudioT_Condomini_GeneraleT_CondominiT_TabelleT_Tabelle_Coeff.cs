/*
 * XmlSerializer shape for one coefficient row inside a table, read entirely from three attributes
 * of the element.
 */
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_TabelleT_Tabelle_Coeff {
        [XmlAttribute] public int UNITAID { get; set; }
        [XmlAttribute] public string ANAGRID { get; set; }
        /// <summary>
        /// Kept as raw text, so no number format is applied while reading and any conversion
        /// happens later.
        /// </summary>
        [XmlAttribute] public string COEFFICIENTE { get; set; }
    }
}
