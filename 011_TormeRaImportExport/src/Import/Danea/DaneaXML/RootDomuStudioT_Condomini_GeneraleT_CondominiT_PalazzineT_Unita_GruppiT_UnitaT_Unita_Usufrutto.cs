/*
 * XmlSerializer mapping for one usufruct row of a unit. UNITAID, ID, DAL and SUBENTROID are parsed
 * as integers, so any non-numeric value stops deserialization. ANAGRID and RIPARTIZIONE_SU_GEN
 * stay unparsed strings.
 */
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Usufrutto {
        [XmlAttribute] public string RIPARTIZIONE_SU_GEN { get; set; }
        [XmlAttribute] public int ID { get; set; }
        [XmlAttribute] public int UNITAID { get; set; }
        [XmlAttribute] public string ANAGRID { get; set; }
        [XmlAttribute] public int DAL { get; set; }
        [XmlAttribute] public int SUBENTROID { get; set; }
    }
}
