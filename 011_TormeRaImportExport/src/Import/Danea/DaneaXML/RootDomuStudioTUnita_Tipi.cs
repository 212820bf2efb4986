using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioTUnita_Tipi {
        
        private string iDField;
        
        private string tIPOField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TIPO {
            get {
                return this.tIPOField;
            }
            set {
                this.tIPOField = value;
            }
        }
    }
}
