using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Fatture.Enel
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34230")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class DocumentiBonifico_Type
    {

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Numero { get; set; }

        [XmlElement("Data", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, DataType = "date")]
        public List<System.DateTime> Data { get; set; }

        [XmlElement("Totale", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<float> Totale { get; set; }
    }
}
