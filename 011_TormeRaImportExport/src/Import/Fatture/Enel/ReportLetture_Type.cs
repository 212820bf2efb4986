using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Fatture.Enel
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.0.30319.34230")]
    [System.Diagnostics.DebuggerStepThrough]
    [System.ComponentModel.DesignerCategory("code")]
    public class ReportLetture_Type
    {

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Data { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tipologia { get; set; }

        [XmlElement("Posizione", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<PosizioneReportLetture_Type> Posizione { get; set; }

        public ReportLetture_Type()
        {
            Posizione = new List<PosizioneReportLetture_Type>();
        }
    }
}
