/*
 * XmlSerializer mapping of one Unita_Anagr_Mult attribute row. ID and SUBENTROID must parse as
 * integers, while ANAGRID and PERC are kept as raw text, so PERC is not read as a number here.
 */
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult {
        [XmlAttribute] public int ID { get; set; }
        [XmlAttribute] public int SUBENTROID { get; set; }
        [XmlAttribute] public string ANAGRID { get; set; }
        [XmlAttribute] public string PERC { get; set; }
    }
}
