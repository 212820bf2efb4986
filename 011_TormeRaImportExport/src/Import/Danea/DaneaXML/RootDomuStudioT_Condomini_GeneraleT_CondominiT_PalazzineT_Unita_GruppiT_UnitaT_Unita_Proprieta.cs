using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Proprieta {
        
        private int iDField;
        
        private bool iDFieldSpecified;
        
        private int uNITAIDField;
        
        private bool uNITAIDFieldSpecified;
        
        private string aNAGRIDField;
        
        private int dALField;
        
        private bool dALFieldSpecified;
        
        private string ripartizioneSuGen;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RIPARTIZIONE_SU_GEN {
            get {
                return this.ripartizioneSuGen;
            }
            set {
                this.ripartizioneSuGen = value;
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
        public int UNITAID {
            get {
                return this.uNITAIDField;
            }
            set {
                this.uNITAIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UNITAIDSpecified {
            get {
                return this.uNITAIDFieldSpecified;
            }
            set {
                this.uNITAIDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ANAGRID {
            get {
                return this.aNAGRIDField;
            }
            set {
                this.aNAGRIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DAL {
            get {
                return this.dALField;
            }
            set {
                this.dALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DALSpecified {
            get {
                return this.dALFieldSpecified;
            }
            set {
                this.dALFieldSpecified = value;
            }
        }
    
        /// <summary>The ID of the ownership row this one takes over from (a subentro).</summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int SUBENTROID { get; set; }
    }
}
