using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_Generale {
        
        private RootDomuStudioT_Condomini_GeneraleT_Condomini[] t_CondominiField;
        
        private int iDField;
        
        private bool iDFieldSpecified;
        
        private string iNTESTAZIONEField;
        
        private string cODField;
        
        private string iNDIRIZZOField;
        
        private string cAPField;
        
        private string cITTAField;
        
        private string pROVField;
        
        private string cODFISCField;
        
        [System.Xml.Serialization.XmlElementAttribute("T_Condomini")]
        public RootDomuStudioT_Condomini_GeneraleT_Condomini[] T_Condomini {
            get {
                return this.t_CondominiField;
            }
            set {
                this.t_CondominiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IDSpecified {
            get {
                return this.iDFieldSpecified;
            }
            set {
                this.iDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string INTESTAZIONE {
            get {
                return this.iNTESTAZIONEField;
            }
            set {
                this.iNTESTAZIONEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string COD {
            get {
                return this.cODField;
            }
            set {
                this.cODField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string INDIRIZZO {
            get {
                return this.iNDIRIZZOField;
            }
            set {
                this.iNDIRIZZOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CAP {
            get {
                return this.cAPField;
            }
            set {
                this.cAPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CITTA {
            get {
                return this.cITTAField;
            }
            set {
                this.cITTAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PROV {
            get {
                return this.pROVField;
            }
            set {
                this.pROVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CODFISC {
            get {
                return this.cODFISCField;
            }
            set {
                this.cODFISCField = value;
            }
        }
    }
}
