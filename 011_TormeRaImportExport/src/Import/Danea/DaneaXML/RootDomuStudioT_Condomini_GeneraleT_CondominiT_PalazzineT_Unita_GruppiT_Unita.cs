using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_Unita {
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Proprieta[] t_Unita_ProprietaField;
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Conduzione[] t_Unita_ConduzioneField;
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Usufrutto[] t_Unita_UsufruttoField;
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Leasing[] t_Unita_LeasingField;
        
        private RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] t_Unita_Anagr_MultField;
        
        private int iDField;
        
        private bool iDFieldSpecified;
        
        private string tIPOIDField;
        
        private string sUBALTERNOField;
        
        private string eST_SUBField;
        
        private string nOTEField;
        
        private string iNTERNOField;
        
        private string pIANOField;
        
        private string dATI_CATASTALIField;
        
        private string dESC_CUSTOMField;
        
        [System.Xml.Serialization.XmlElementAttribute("T_Unita_Proprieta")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Proprieta[] T_Unita_Proprieta {
            get {
                return this.t_Unita_ProprietaField;
            }
            set {
                this.t_Unita_ProprietaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("T_Unita_Conduzione")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Conduzione[] T_Unita_Conduzione {
            get {
                return this.t_Unita_ConduzioneField;
            }
            set {
                this.t_Unita_ConduzioneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("T_Unita_Usufrutto")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Usufrutto[] T_Unita_Usufrutto {
            get {
                return this.t_Unita_UsufruttoField;
            }
            set {
                this.t_Unita_UsufruttoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("T_Unita_Leasing")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Leasing[] T_Unita_Leasing {
            get {
                return this.t_Unita_LeasingField;
            }
            set {
                this.t_Unita_LeasingField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("T_Unita_Anagr_Mult")]
        public RootDomuStudioT_Condomini_GeneraleT_CondominiT_PalazzineT_Unita_GruppiT_UnitaT_Unita_Anagr_Mult[] T_Unita_Anagr_Mult {
            get {
                return this.t_Unita_Anagr_MultField;
            }
            set {
                this.t_Unita_Anagr_MultField = value;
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
        public string TIPOID {
            get {
                return this.tIPOIDField;
            }
            set {
                this.tIPOIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SUBALTERNO {
            get {
                return this.sUBALTERNOField;
            }
            set {
                this.sUBALTERNOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EST_SUB {
            get {
                return this.eST_SUBField;
            }
            set {
                this.eST_SUBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NOTE {
            get {
                return this.nOTEField;
            }
            set {
                this.nOTEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string INTERNO {
            get {
                return this.iNTERNOField;
            }
            set {
                this.iNTERNOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PIANO {
            get {
                return this.pIANOField;
            }
            set {
                this.pIANOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DATI_CATASTALI {
            get {
                return this.dATI_CATASTALIField;
            }
            set {
                this.dATI_CATASTALIField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DESC_CUSTOM {
            get {
                return this.dESC_CUSTOMField;
            }
            set {
                this.dESC_CUSTOMField = value;
            }
        }
    }
}
