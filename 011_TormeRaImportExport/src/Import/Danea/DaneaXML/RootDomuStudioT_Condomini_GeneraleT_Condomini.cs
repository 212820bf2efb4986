using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_Condomini {
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_Palazzine[] t_PalazzineField;
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_Tabelle[] t_TabelleField;
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_Pagamenti[] t_PagamentiField;
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_Saldi_UnitaAnagr[] t_Saldi_UnitaAnagrField;
        
        private int iDField;
        
        private bool iDFieldSpecified;
        
        private int dATAAPERTURAField;
        
        private bool dATAAPERTURAFieldSpecified;
        
        private int dATACHIUSURAField;
        
        private bool dATACHIUSURAFieldSpecified;
        
        private string dESCRIZIONEField;
        
        [System.Xml.Serialization.XmlElementAttribute("T_Palazzine")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_Palazzine[] T_Palazzine {
            get {
                return this.t_PalazzineField;
            }
            set {
                this.t_PalazzineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("T_Tabelle")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_Tabelle[] T_Tabelle {
            get {
                return this.t_TabelleField;
            }
            set {
                this.t_TabelleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("T_Pagamenti")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_Pagamenti[] T_Pagamenti {
            get {
                return this.t_PagamentiField;
            }
            set {
                this.t_PagamentiField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("T_Saldi_UnitaAnagr")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_Saldi_UnitaAnagr[] T_Saldi_UnitaAnagr {
            get {
                return this.t_Saldi_UnitaAnagrField;
            }
            set {
                this.t_Saldi_UnitaAnagrField = value;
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
        public int DATAAPERTURA {
            get {
                return this.dATAAPERTURAField;
            }
            set {
                this.dATAAPERTURAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DATAAPERTURASpecified {
            get {
                return this.dATAAPERTURAFieldSpecified;
            }
            set {
                this.dATAAPERTURAFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DATACHIUSURA {
            get {
                return this.dATACHIUSURAField;
            }
            set {
                this.dATACHIUSURAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DATACHIUSURASpecified {
            get {
                return this.dATACHIUSURAFieldSpecified;
            }
            set {
                this.dATACHIUSURAFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DESCRIZIONE {
            get {
                return this.dESCRIZIONEField;
            }
            set {
                this.dESCRIZIONEField = value;
            }
        }

        public override string ToString() {
            return DESCRIZIONE;
        }
    }
}
