using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_Palazzine {
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_Gruppi[] t_Unita_GruppiField;
        
        private int iDField;
        
        private bool iDFieldSpecified;
        
        private string cODICEField;
        
        private string dESCRField;
        
        [System.Xml.Serialization.XmlElementAttribute("T_Unita_Gruppi")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_Gruppi[] T_Unita_Gruppi {
            get {
                return this.t_Unita_GruppiField;
            }
            set {
                this.t_Unita_GruppiField = value;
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
        public string CODICE {
            get {
                return this.cODICEField;
            }
            set {
                this.cODICEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DESCR {
            get {
                return this.dESCRField;
            }
            set {
                this.dESCRField = value;
            }
        }
    }
}
