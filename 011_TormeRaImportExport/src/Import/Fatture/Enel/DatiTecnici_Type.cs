using System;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Fatture.Enel
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34230")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class DatiTecnici_Type
    {

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NumeroPresa { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POD { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PotenzaInFranchigia { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PotenzaMaxMensile { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "nonNegativeInteger")]
        public string TensioneConsegna { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float CosFI { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OpzioneTrasporto { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PerditaApplicata { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PotenzaDisponibile { get; set; }

        [XmlIgnore]
        public bool PotenzaDisponibileSpecified { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PotenzaContrattuale { get; set; }

        [XmlIgnore]
        public bool PotenzaContrattualeSpecified { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TipoMisuratore { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date")]
        public System.DateTime DataInizioCondContrattuali { get; set; }

        [XmlIgnore]
        public bool DataInizioCondContrattualiSpecified { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float ConsumoAnnuo { get; set; }

        [XmlIgnore]
        public bool ConsumoAnnuoSpecified { get; set; }
    }
}
