/*
 * XmlSerializer mapping for one payment record of the Danea export; each property reads the XML
 * attribute with its own name. A missing ID attribute gives 0, and a non-numeric one makes
 * deserialization fail. The bank codes stay strings, so leading zeros are kept.
 */
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_Pagamenti {
        [XmlAttribute] public int ID { get; set; }
        [XmlAttribute] public string ABI { get; set; }
        [XmlAttribute] public string CAB { get; set; }
        [XmlAttribute] public string CIN { get; set; }
        [XmlAttribute] public string CODICE_CC { get; set; }
        [XmlAttribute] public string SIA { get; set; }
        [XmlAttribute] public string IBAN_CHECK_DIGIT { get; set; }
        [XmlAttribute] public string IBAN_COD_PAESE { get; set; }
    }
}
