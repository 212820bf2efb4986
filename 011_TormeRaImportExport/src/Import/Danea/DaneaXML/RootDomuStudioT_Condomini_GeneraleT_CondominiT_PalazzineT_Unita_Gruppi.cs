using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_Gruppi {
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_Unita[] t_UnitaField;
        
        private int iDField;
        
        private bool iDFieldSpecified;
        
        private string cODICEField;
        
        private string dESCRField;
        
        [System.Xml.Serialization.XmlElementAttribute("T_Unita")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_Unita[] T_Unita {
            get {
                return this.t_UnitaField;
            }
            set {
                this.t_UnitaField = value;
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
