/*
 * XmlSerializer shape for one table element of the imported condominium export: repeated
 * T_Tabelle_Coeff children fill the array, while ID, DESCR, SORTID and PER_PERSONA_ON come from
 * attributes of the same element.
 */
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_Tabelle {
        /// <summary>
        /// With no T_Tabelle_Coeff children present, this array may stay null rather than empty, so
        /// callers should check it before iterating.
        /// </summary>
        [XmlElement("T_Tabelle_Coeff")] public RootDomuStudioT_Condomini_GeneraleT_CondominiT_TabelleT_Tabelle_Coeff[] T_Tabelle_Coeff { get; set; }
        [XmlAttribute] public int ID { get; set; }
        [XmlAttribute] public string DESCR { get; set; }
        [XmlAttribute] public int SORTID { get; set; }
        /// <summary>
        /// Read as int, so the attribute text must parse as an integer or deserialization of the
        /// whole document fails.
        /// </summary>
        [XmlAttribute] public int PER_PERSONA_ON { get; set; }
    }
}
