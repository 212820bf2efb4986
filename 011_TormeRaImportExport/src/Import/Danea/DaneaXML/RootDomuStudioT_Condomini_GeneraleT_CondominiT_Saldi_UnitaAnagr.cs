/*
 * XmlSerializer mapping for one balance row. UNITAID is read as an integer, while ANAGRID and
 * IMPORTO stay text, so the amount is not parsed here.
 */
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_Saldi_UnitaAnagr {
        [XmlAttribute] public int UNITAID { get; set; }
        [XmlAttribute] public string ANAGRID { get; set; }
        [XmlAttribute] public string IMPORTO { get; set; }
    }
}
