/*
 * Maps the simplified invoice document for XmlSerializer as a type set separate from the v121
 * classes, with its own Deserialize over the whole XML text. Here the seller's identity sits
 * directly in CedentePrestatore, and the buyer's is split into fiscal identifiers and other
 * identifying data. Each body carries a list of DatiBeniServizi lines with their own VAT data
 * instead of detail and summary sections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TormeRa.ImportExport.Import.Fatture.FatturaPA.v12;

namespace TormeRa.ImportExport.Import.Fatture.FatturaPA.v121S
{
    // Simplified FatturaPA (root FatturaElettronicaSemplificata, v1.0, children unqualified),
    // holding the parts of the format that FatturaPAUtils reads.

    [Serializable]
    [XmlRoot("FatturaElettronicaSemplificata", Namespace = Ns)]
    [XmlType(Namespace = "")]
    public class FatturaElettronicaType
    {
        /// <summary>
        /// This namespace differs from the ordinary format's, so a document loads only with the
        /// class set whose Ns matches its root.
        /// </summary>
        public const string Ns = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.0";

        [XmlElement]
        public FatturaElettronicaHeaderType FatturaElettronicaHeader { get; set; } = new FatturaElettronicaHeaderType();

        [XmlElement("FatturaElettronicaBody")]
        public List<FatturaElettronicaBodyType> FatturaElettronicaBody { get; set; } = new List<FatturaElettronicaBodyType>();

        [XmlAttribute("versione")]
        public string Versione { get; set; }

        public static FatturaElettronicaType Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
                return (FatturaElettronicaType)new XmlSerializer(typeof(FatturaElettronicaType)).Deserialize(reader);
        }
    }

    [XmlType(Namespace = "")]
    public class FatturaElettronicaHeaderType
    {
        public CedentePrestatoreType CedentePrestatore { get; set; } = new CedentePrestatoreType();
        public CessionarioCommittenteType CessionarioCommittente { get; set; } = new CessionarioCommittenteType();
    }

    [XmlType(Namespace = "")]
    public class CedentePrestatoreType
    {
        /// <summary>
        /// Unlike the ordinary format, the seller has no DatiAnagrafici block: fiscal ids, the name
        /// choice and the address sit directly here.
        /// </summary>
        public IdFiscaleType IdFiscaleIVA { get; set; } = new IdFiscaleType();
        public string CodiceFiscale { get; set; }

        /// <summary>Denominazione, or Nome and Cognome.</summary>
        [XmlElement("Denominazione", typeof(string))]
        [XmlElement("Nome", typeof(string))]
        [XmlElement("Cognome", typeof(string))]
        [XmlChoiceIdentifier(nameof(ItemsElementName))]
        public string[] Items { get; set; }

        /// <summary>
        /// This array is tagged with ItemsChoiceType, while the buyer's name block uses
        /// ItemsChoiceType1; both come from the v12 namespace.
        /// </summary>
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }

        public IndirizzoType Sede { get; set; } = new IndirizzoType();
        /// <summary>
        /// Not nullable, so an absent RegimeFiscale reads as RF01.
        /// </summary>
        public RegimeFiscaleType RegimeFiscale { get; set; }
    }

    [XmlType(Namespace = "")]
    public class CessionarioCommittenteType
    {
        public IdentificativiFiscaliType IdentificativiFiscali { get; set; } = new IdentificativiFiscaliType();
        public AltriDatiIdentificativiType AltriDatiIdentificativi { get; set; } = new AltriDatiIdentificativiType();
    }

    [XmlType(Namespace = "")]
    public class IdentificativiFiscaliType
    {
        /// <summary>
        /// Unlike the seller's IdFiscaleIVA, this has no default instance: when the element is
        /// absent it stays null, and reading IdPaese through it throws NullReferenceException.
        /// </summary>
        public IdFiscaleType IdFiscaleIVA { get; set; }
        public string CodiceFiscale { get; set; }
    }

    [XmlType(Namespace = "")]
    public class AltriDatiIdentificativiType
    {
        [XmlElement("Denominazione", typeof(string))]
        [XmlElement("Nome", typeof(string))]
        [XmlElement("Cognome", typeof(string))]
        [XmlChoiceIdentifier(nameof(ItemsElementName))]
        public string[] Items { get; set; }

        [XmlIgnore]
        public ItemsChoiceType1[] ItemsElementName { get; set; }

        /// <summary>
        /// Sede also has no default here and is null when the element is absent.
        /// </summary>
        public IndirizzoType Sede { get; set; }
    }

    [XmlType(Namespace = "")]
    public class IdFiscaleType
    {
        public string IdPaese { get; set; }
        public string IdCodice { get; set; }
    }

    [XmlType(Namespace = "")]
    public class IndirizzoType
    {
        public string Indirizzo { get; set; }
        public string NumeroCivico { get; set; }
        public string CAP { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
        public string Nazione { get; set; }
    }

    [XmlType(Namespace = "")]
    public class FatturaElettronicaBodyType
    {
        public DatiGeneraliType DatiGenerali { get; set; } = new DatiGeneraliType();
        /// <summary>
        /// One element per line of goods or services; with none present the list stays empty.
        /// </summary>
        [XmlElement("DatiBeniServizi")]
        public List<DatiBeniServiziType> DatiBeniServizi { get; set; } = new List<DatiBeniServiziType>();
    }

    [XmlType(Namespace = "")]
    public class DatiGeneraliType
    {
        public DatiGeneraliDocumentoType DatiGeneraliDocumento { get; set; } = new DatiGeneraliDocumentoType();
    }

    [XmlType(Namespace = "")]
    public class DatiGeneraliDocumentoType
    {
        public TipoDocumentoType TipoDocumento { get; set; }
        public string Divisa { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime Data { get; set; }
        public string Numero { get; set; }
    }

    [XmlType(Namespace = "")]
    public class DatiBeniServiziType
    {
        public string Descrizione { get; set; }
        /// <summary>
        /// Each line holds one amount, with its VAT in DatiIVA.
        /// </summary>
        public decimal Importo { get; set; }
        public DatiIVAType DatiIVA { get; set; } = new DatiIVAType();
        /// <summary>
        /// An absent Natura reads as N1, as in the ordinary format.
        /// </summary>
        public NaturaType Natura { get; set; }
    }

    [XmlType(Namespace = "")]
    public class DatiIVAType
    {
        public decimal Imposta { get; set; }
        public decimal Aliquota { get; set; }
    }

    /// <summary>
    /// Only TD07, TD08 and TD09 deserialize; any other code fails the whole document.
    /// </summary>
    public enum TipoDocumentoType { TD07, TD08, TD09 }

    public enum RegimeFiscaleType { RF01, RF02, RF04, RF05, RF06, RF07, RF08, RF09, RF10, RF11, RF12, RF13, RF14, RF15, RF16, RF17, RF18, RF19 }

    /// <summary>
    /// N1…N7 are the format's codes (with the N2.x, N3.x and N6.x detail codes); N8…N13 are
    /// the further members the reader lists among the non-taxable natures.
    /// </summary>
    public enum NaturaType
    {
        /// <summary>
        /// The member order differs from the v121 NaturaType, so the numeric values do not line up:
        /// N3 is 2 here but 4 there, and converting between the two by number would change the
        /// code.
        /// </summary>
        N1, N2, N3, N4, N5, N6, N7, N8, N9, N10, N11, N12, N13,
        [XmlEnum("N2.1")] N21, [XmlEnum("N2.2")] N22, [XmlEnum("N3.1")] N31, [XmlEnum("N3.2")] N32, [XmlEnum("N3.3")] N33,
        [XmlEnum("N3.4")] N34, [XmlEnum("N3.5")] N35, [XmlEnum("N3.6")] N36, [XmlEnum("N6.1")] N61, [XmlEnum("N6.2")] N62,
        [XmlEnum("N6.3")] N63, [XmlEnum("N6.4")] N64, [XmlEnum("N6.5")] N65, [XmlEnum("N6.6")] N66, [XmlEnum("N6.7")] N67,
        [XmlEnum("N6.8")] N68, [XmlEnum("N6.9")] N69
    }
}
