/*
 * Maps an ordinary invoice document onto classes that XmlSerializer can fill. Deserialize turns
 * the whole XML text into a FatturaElettronicaType, whose header holds seller and buyer data and
 * whose body list holds one entry per invoice in the document. Each body entry carries general
 * data, detail lines, VAT summaries and payments. The name-choice block tags each string with
 * ItemsChoiceType from the v12 namespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TormeRa.ImportExport.Import.Fatture.FatturaPA.v12;

namespace TormeRa.ImportExport.Import.Fatture.FatturaPA.v121
{
    // FatturaPA v1.2 (root p:FatturaElettronica, children unqualified: every type has the empty namespace), holding the parts of the
    // format that FatturaPAUtils reads. Lists and the nested blocks start empty, as the reader
    // expects them present.

    [Serializable]
    [XmlRoot("FatturaElettronica", Namespace = Ns)]
    [XmlType(Namespace = "")]
    public class FatturaElettronicaType
    {
        /// <summary>
        /// The document's root must carry exactly this namespace; XmlSerializer rejects a root in
        /// any other namespace, including the simplified format's, with an
        /// InvalidOperationException.
        /// </summary>
        public const string Ns = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2";

        [XmlElement]
        public FatturaElettronicaHeaderType FatturaElettronicaHeader { get; set; } = new FatturaElettronicaHeaderType();

        [XmlElement("FatturaElettronicaBody")]
        public List<FatturaElettronicaBodyType> FatturaElettronicaBody { get; set; } = new List<FatturaElettronicaBodyType>();

        [XmlAttribute("versione")]
        public string Versione { get; set; }

        /// <summary>
        /// A new XmlSerializer is built on each call. Malformed XML, or a value that does not fit
        /// its property type (an unknown enum code, a non-numeric amount), throws and is not caught
        /// here.
        /// </summary>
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
        public DatiAnagraficiCedenteType DatiAnagrafici { get; set; } = new DatiAnagraficiCedenteType();
        public IndirizzoType Sede { get; set; } = new IndirizzoType();
    }

    [XmlType(Namespace = "")]
    public class CessionarioCommittenteType
    {
        public DatiAnagraficiCessionarioType DatiAnagrafici { get; set; } = new DatiAnagraficiCessionarioType();
        public IndirizzoType Sede { get; set; } = new IndirizzoType();
    }

    [XmlType(Namespace = "")]
    public class DatiAnagraficiCessionarioType
    {
        public IdFiscaleType IdFiscaleIVA { get; set; } = new IdFiscaleType();
        public string CodiceFiscale { get; set; }
        public AnagraficaType Anagrafica { get; set; } = new AnagraficaType();
    }

    [XmlType(Namespace = "")]
    public class DatiAnagraficiCedenteType : DatiAnagraficiCessionarioType
    {
        /// <summary>
        /// The seller's block is the buyer's plus RegimeFiscale; the field is not nullable, so an
        /// absent element reads as RF01, the first member.
        /// </summary>
        public RegimeFiscaleType RegimeFiscale { get; set; }
    }

    [XmlType(Namespace = "")]
    public class IdFiscaleType
    {
        public string IdPaese { get; set; }
        public string IdCodice { get; set; }
    }

    /// <summary>Denominazione, or Nome and Cognome (the format's choice).</summary>
    [XmlType(Namespace = "")]
    public class AnagraficaType
    {
        /// <summary>
        /// The three names share one array, and ItemsElementName[k] tells which element Items[k]
        /// came from. Example: a person's block gives two strings tagged { Nome, Cognome }, while a
        /// company's gives one string tagged Denominazione.
        /// </summary>
        [XmlElement("Denominazione", typeof(string))]
        [XmlElement("Nome", typeof(string))]
        [XmlElement("Cognome", typeof(string))]
        [XmlChoiceIdentifier(nameof(ItemsElementName))]
        public string[] Items { get; set; }

        /// <summary>
        /// XmlIgnore keeps this out of the XML itself; the serializer fills it alongside Items
        /// through XmlChoiceIdentifier.
        /// </summary>
        [XmlIgnore]
        public ItemsChoiceType[] ItemsElementName { get; set; }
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
        public DatiBeniServiziType DatiBeniServizi { get; set; } = new DatiBeniServiziType();
        /// <summary>
        /// There is no wrapper element: each repeated DatiPagamento directly under the body is
        /// appended to this list, and with none present it stays empty rather than null.
        /// </summary>
        [XmlElement("DatiPagamento")]
        public List<DatiPagamentoType> DatiPagamento { get; set; } = new List<DatiPagamentoType>();
    }

    [XmlType(Namespace = "")]
    public class DatiGeneraliType
    {
        public DatiGeneraliDocumentoType DatiGeneraliDocumento { get; set; } = new DatiGeneraliDocumentoType();
    }

    [XmlType(Namespace = "")]
    public class DatiGeneraliDocumentoType
    {
        /// <summary>
        /// Not nullable, and any code outside TipoDocumentoType makes deserialization fail.
        /// </summary>
        public TipoDocumentoType TipoDocumento { get; set; }
        public string Divisa { get; set; }
        /// <summary>
        /// Read as xs:date, so the time part is always midnight.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime Data { get; set; }
        public string Numero { get; set; }
        public DatiRitenutaType DatiRitenuta { get; set; } = new DatiRitenutaType();
        [XmlElement("DatiCassaPrevidenziale")]
        public List<DatiCassaPrevidenzialeType> DatiCassaPrevidenziale { get; set; } = new List<DatiCassaPrevidenzialeType>();
        public decimal ImportoTotaleDocumento { get; set; }
        /// <summary>
        /// Absent elements leave non-nullable decimals at 0, so a missing Arrotondamento reads the
        /// same as an explicit 0.
        /// </summary>
        public decimal Arrotondamento { get; set; }
    }

    [XmlType(Namespace = "")]
    public class DatiRitenutaType
    {
        public string TipoRitenuta { get; set; }
        public decimal ImportoRitenuta { get; set; }
        public decimal AliquotaRitenuta { get; set; }
    }

    [XmlType(Namespace = "")]
    public class DatiCassaPrevidenzialeType
    {
        public TipoCassaType TipoCassa { get; set; }
        public decimal ImportoContributoCassa { get; set; }
        /// <summary>
        /// Nullable, so a missing ImponibileCassa stays null and can be told apart from 0.
        /// </summary>
        public decimal? ImponibileCassa { get; set; }
    }

    [XmlType(Namespace = "")]
    public class DatiBeniServiziType
    {
        [XmlElement("DettaglioLinee")]
        public List<DettaglioLineeType> DettaglioLinee { get; set; } = new List<DettaglioLineeType>();
        [XmlElement("DatiRiepilogo")]
        public List<DatiRiepilogoType> DatiRiepilogo { get; set; } = new List<DatiRiepilogoType>();
    }

    [XmlType(Namespace = "")]
    public class DettaglioLineeType
    {
        public string Descrizione { get; set; }
        public decimal PrezzoTotale { get; set; }
        public decimal AliquotaIVA { get; set; }
        public RitenutaType Ritenuta { get; set; }
        /// <summary>
        /// XmlSerializer sets this to true only when a Ritenuta element is present. RitenutaType
        /// has the single member SI, so Ritenuta is SI in both cases and only this flag tells them
        /// apart.
        /// </summary>
        [XmlIgnore]
        public bool RitenutaSpecified { get; set; }
        /// <summary>
        /// There is no Specified flag here, so an absent Natura reads as N1, the enum's first
        /// member.
        /// </summary>
        public NaturaType Natura { get; set; }
    }

    [XmlType(Namespace = "")]
    public class DatiRiepilogoType
    {
        public decimal AliquotaIVA { get; set; }
        public NaturaType Natura { get; set; }
        public decimal Arrotondamento { get; set; }
        public decimal ImponibileImporto { get; set; }
        public decimal Imposta { get; set; }
    }

    [XmlType(Namespace = "")]
    public class DatiPagamentoType
    {
        public string CondizioniPagamento { get; set; }
        [XmlElement("DettaglioPagamento")]
        public List<DettaglioPagamentoType> DettaglioPagamento { get; set; } = new List<DettaglioPagamentoType>();
    }

    [XmlType(Namespace = "")]
    public class DettaglioPagamentoType
    {
        public string ModalitaPagamento { get; set; }
        [XmlElement(DataType = "date")]
        public DateTime DataScadenzaPagamento { get; set; }
        public decimal ImportoPagamento { get; set; }
    }

    public enum RitenutaType { SI }

    /// <summary>
    /// Only these codes deserialize; any other TipoDocumento value makes the whole document fail.
    /// </summary>
    public enum TipoDocumentoType { TD01, TD02, TD03, TD04, TD05, TD06, TD16, TD17, TD18, TD19, TD20, TD21, TD22, TD23, TD24, TD25, TD26, TD27, TD28 }

    public enum RegimeFiscaleType { RF01, RF02, RF04, RF05, RF06, RF07, RF08, RF09, RF10, RF11, RF12, RF13, RF14, RF15, RF16, RF17, RF18, RF19 }

    public enum TipoCassaType { TC01, TC02, TC03, TC04, TC05, TC06, TC07, TC08, TC09, TC10, TC11, TC12, TC13, TC14, TC15, TC16, TC17, TC18, TC19, TC20, TC21, TC22 }

    public enum NaturaType
    {
        /// <summary>
        /// XmlEnum maps the dotted codes, which cannot be C# identifiers, to names without the dot:
        /// N2.1 in the XML is read into N21.
        /// </summary>
        N1, N2, [XmlEnum("N2.1")] N21, [XmlEnum("N2.2")] N22, N3, [XmlEnum("N3.1")] N31, [XmlEnum("N3.2")] N32, [XmlEnum("N3.3")] N33,
        [XmlEnum("N3.4")] N34, [XmlEnum("N3.5")] N35, [XmlEnum("N3.6")] N36, N4, N5, N6, [XmlEnum("N6.1")] N61, [XmlEnum("N6.2")] N62,
        [XmlEnum("N6.3")] N63, [XmlEnum("N6.4")] N64, [XmlEnum("N6.5")] N65, [XmlEnum("N6.6")] N66, [XmlEnum("N6.7")] N67,
        [XmlEnum("N6.8")] N68, [XmlEnum("N6.9")] N69, N7
    }
}
