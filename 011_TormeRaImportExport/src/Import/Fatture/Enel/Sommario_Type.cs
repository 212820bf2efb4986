using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Fatture.Enel
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34230")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class Sommario_Type
    {

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float Consumo { get; set; }

        [XmlIgnore]
        public bool ConsumoSpecified { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float PotenzaMese { get; set; }

        [XmlIgnore]
        public bool PotenzaMeseSpecified { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PeriodoFornitura { get; set; }

        [XmlElement("AltriImporti", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<Dettaglio_Type> AltriImporti { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float TotaleFornitura { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float TotaleImponibile { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float TotaleIVA { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float ArrotondamentoPrecedente { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float ArrotondamentoAttuale { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float TotaleFattura { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public float TotaleDaPagare { get; set; }

        [XmlIgnore]
        public bool TotaleDaPagareSpecified { get; set; }

        [XmlElement("Imposte", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<Dettaglio_Type> Imposte { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("DettaglioIVA", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<DettaglioIVA_Type> CastellettoIVA { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Posizione", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<Posizione_Type> AltriTotali { get; set; }

        [XmlElement("RiepilogoFattureRettificate", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<RiepilogoFattureRettificate_Type> RiepilogoFattureRettificate { get; set; }

        [XmlElement("Morosita", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<Morosita_Type> Morosita { get; set; }

        [XmlElement("TabellaCodiciIVA", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<TabellaCodiciIVA_Type> TabellaCodiciIVA { get; set; }

        [XmlArray(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlArrayItem("Testo", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = false)]
        public List<string> Note { get; set; }

        public Sommario_Type()
        {
            TabellaCodiciIVA = new List<TabellaCodiciIVA_Type>();
            Morosita = new List<Morosita_Type>();
            RiepilogoFattureRettificate = new List<RiepilogoFattureRettificate_Type>();
            AltriTotali = new List<Posizione_Type>();
            CastellettoIVA = new List<DettaglioIVA_Type>();
            Imposte = new List<Dettaglio_Type>();
            AltriImporti = new List<Dettaglio_Type>();
        }
    }
}
