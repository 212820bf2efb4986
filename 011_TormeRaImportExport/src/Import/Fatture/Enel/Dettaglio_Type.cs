using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Fatture.Enel
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34230")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class Dettaglio_Type
    {

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tipo { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Titolo { get; set; }

        [XmlElement("Posizione", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<Posizione_Type> Posizione { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Totale { get; set; }

        public Dettaglio_Type()
        {
            Posizione = new List<Posizione_Type>();
        }
    }
}
