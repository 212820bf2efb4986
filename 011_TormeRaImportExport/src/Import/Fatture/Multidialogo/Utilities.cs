/*
 * Holds three enumerations: a delivery channel, a page printing mode and a two-value billing
 * choice. In the first two, each member carries a readable label in Description and a separate
 * uppercase code in XmlDescription, and the label and code may differ.
 */
using TormeRa.Common.Attributes;
using DevExpress.XtraEditors;

namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public enum MdDeliveryType
    {
        [System.ComponentModel.Description("Prioritaria")]
        [XmlDescription("PRIORITARIA")]
        Prioritaria,

        [System.ComponentModel.Description("Raccomandata")]
        [XmlDescription("RACCOMANDATA")]
        Raccomandata,

        /// <summary>
        /// The code drops the slash and space from the label: "Raccomandata A/R" becomes
        /// "RACCOMANDATAAR".
        /// </summary>
        [System.ComponentModel.Description("Raccomandata A/R")]
        [XmlDescription("RACCOMANDATAAR")]
        RaccomandataAr,

        [System.ComponentModel.Description("Raccomandata 1")]
        [XmlDescription("RACCOMANDATA1")]
        Raccomandata1,

        [System.ComponentModel.Description("Raccomandata 1 A/R")]
        [XmlDescription("RACCOMANDATA1AR")]
        Raccomandata1Ar,

        /// <summary>
        /// The label "POSTA 1" matches neither the member name nor its code "PRIORITARIA1".
        /// </summary>
        [System.ComponentModel.Description("POSTA 1")]
        [XmlDescription("PRIORITARIA1")]
        Prioritaria1,

        [System.ComponentModel.Description("EMAIL")]
        [XmlDescription("EMAIL")]
        Email,

        /// <summary>
        /// The code is the short "PEC" rather than text taken from the label.
        /// </summary>
        [System.ComponentModel.Description("EMAIL PEC")]
        [XmlDescription("PEC")]
        EmailPec,

        [System.ComponentModel.Description("FAX")]
        [XmlDescription("FAX")]
        Fax,

        [System.ComponentModel.Description("MULTIBOX")]
        [XmlDescription("MULTIBOX")]
        MultiBox,

        [System.ComponentModel.Description("SMS")]
        [XmlDescription("SMS")]
        Sms
    }

    public enum MdPageMode
    {
        /// <summary>
        /// The labels are Italian while the codes are English: FRONT and BOTH.
        /// </summary>
        [System.ComponentModel.Description("Fronte")]
        [XmlDescription("FRONT")]
        Fronte,

        [System.ComponentModel.Description("Fronte/Retro")]
        [XmlDescription("BOTH")]
        FronteRetro
    }

    /// <summary>
    /// These members carry no attributes, so only their names identify them.
    /// </summary>
    public enum MdFatturazione
    {
        Studio,
        Condominio
    }
}
