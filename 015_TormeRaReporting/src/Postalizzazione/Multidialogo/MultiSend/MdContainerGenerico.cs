using TormeRa.Common.Attributes;
using TormeRa.ImportExport.Import.Fatture.Multidialogo;
using TormeRa.Reporting.ReportContainers;

namespace TormeRa.Reporting.Postalizzazione.Multidialogo.MultiSend
{
    /// <summary>Print colour of a postal dispatch; XmlDescription is the code sent to Multidialogo.</summary>
    public enum MdColorMode
    {
        [System.ComponentModel.Description("Bianco e nero")]
        [XmlDescription("BW")]
        BiancoNero,

        [System.ComponentModel.Description("Colore")]
        [XmlDescription("COLOR")]
        Colore
    }

    /// <summary>A recipient's documents in a Multidialogo dispatch; UniqueId ties it to the CAP check's answer.</summary>
    public class MdContainerGenerico
    {
        public Guid UniqueId { get; } = Guid.NewGuid();
        public GenericReportContainer ReportContainer { get; set; }
        /// <summary>Delivery of this recipient; null: the dispatch's own.</summary>
        public MdDeliveryType? ModalitaSpedizione { get; set; }
        public bool CapErrato { get; set; }
    }
}
