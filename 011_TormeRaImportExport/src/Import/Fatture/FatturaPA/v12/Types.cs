using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Fatture.FatturaPA.v12
{
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2")]
    public enum Art73Type
    {

        /// <remarks/>
        SI,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2")]
    public enum BolloVirtualeType
    {

        /// <remarks/>
        SI,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2")]
    public enum CausalePagamentoType
    {

        /// <remarks/>
        A,

        /// <remarks/>
        B,

        /// <remarks/>
        C,

        /// <remarks/>
        D,

        /// <remarks/>
        E,

        /// <remarks/>
        G,

        /// <remarks/>
        H,

        /// <remarks/>
        I,

        /// <remarks/>
        L,

        /// <remarks/>
        M,

        /// <remarks/>
        N,

        /// <remarks/>
        O,

        /// <remarks/>
        P,

        /// <remarks/>
        Q,

        /// <remarks/>
        R,

        /// <remarks/>
        S,

        /// <remarks/>
        T,

        /// <remarks/>
        U,

        /// <remarks/>
        V,

        /// <remarks/>
        W,

        /// <remarks/>
        X,

        /// <remarks/>
        Y,

        /// <remarks/>
        Z,

        /// <remarks/>
        L1,

        /// <remarks/>
        M1,

        /// <remarks/>
        O1,

        /// <remarks/>
        V1,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2")]
    public enum CondizioniPagamentoType
    {

        /// <remarks/>
        TP01,

        /// <remarks/>
        TP02,

        /// <remarks/>
        TP03,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2")]
    public enum EsigibilitaIVAType
    {

        /// <remarks/>
        D,

        /// <remarks/>
        I,

        /// <remarks/>
        S,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2")]
    public enum FormatoTrasmissioneType
    {

        /// <remarks/>
        FPA12,

        /// <remarks/>
        FPR12,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2", IncludeInSchema = false)]
    public enum ItemsChoiceType
    {

        /// <remarks/>
        [XmlEnumAttribute(":Cognome")]
        Cognome,

        /// <remarks/>
        [XmlEnumAttribute(":Denominazione")]
        Denominazione,

        /// <remarks/>
        [XmlEnumAttribute(":Nome")]
        Nome,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://ivaservizi.agenziaentrate.gov.it/docs/xsd/fatture/v1.2", IncludeInSchema = false)]
    public enum ItemsChoiceType1
    {

        /// <remarks/>
        [XmlEnumAttribute(":Cognome")]
        Cognome,

        /// <remarks/>
        [XmlEnumAttribute(":Denominazione")]
        Denominazione,

        /// <remarks/>
        [XmlEnumAttribute(":Nome")]
        Nome,
    }

    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.7.2556.0")]
    [SerializableAttribute]
    [XmlTypeAttribute(Namespace = "http://www.w3.org/2000/09/xmldsig#", IncludeInSchema = false)]
    public enum ItemsChoiceType2 {

        /// <remarks/>
        [XmlEnumAttribute("##any:")]
        Item,

        /// <remarks/>
        X509CRL,

        /// <remarks/>
        X509Certificate,

        /// <remarks/>
        X509IssuerSerial,

        /// <remarks/>
        X509SKI,

        /// <remarks/>
        X509SubjectName,
    }
}
