using System.Xml.Serialization;

namespace TormeRa.ImportExport.Import.Danea.DaneaXML {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudioT_Anagrafica {
        
        private string iDField;
        
        private string tITOLOField;
        
        private string dESCRField;
        
        private string iNDIRIZZOField;
        
        private string cAPField;
        
        private string cITTAField;
        
        private string pROVField;
        
        private string nAZIONEField;
        
        private string sPEDDESCField;
        
        private string sPEDINDIRIZZOField;
        
        private string sPEDCAPField;
        
        private string sPEDCITTAField;
        
        private string sPEDPROVField;
        
        private string sPEDNAZIONEField;
        
        private string cODFISCField;
        
        private string pIVAField;
        
        private string tEL1Field;
        
        private string tEL2Field;
        
        private string tEL3Field;
        
        private string dESCTEL1Field;
        
        private string dESCTEL2Field;
        
        private string dESCTEL3Field;
        
        private string fAXField;
        
        private string eMAILField;
        
        private string pECField;
        
        private int fORNITOREField;
        
        private bool fORNITOREFieldSpecified;
        
        private string cLIENTEField;
        
        private string nOTEField;
        
        private string fORNITOREPAGAMENTOField;
        
        private string fORNITOREBANCAField;
        
        private string fORNITOREANAGRTRIBUTARIAField;
        
        private string fORNITORENOMEField;
        
        private string fORNITORECOGNOMEField;
        
        private int fORNITORENASC_DATAField;
        
        private bool fORNITORENASC_DATAFieldSpecified;
        
        private string fORNITORENASC_COMUNEField;
        
        private string fORNITORENASC_PROVField;
        
        private string dOMICINDIRIZZOField;
        
        private string dOMICCAPField;
        
        private string dOMICCITTAField;
        
        private string dOMICPROVField;
        
        private string dOMICNAZIONEField;
        
        private string iNDIRIZZO_WEBField;
        
        private string pUBBLWEB_LOGINField;
        
        private string pUBBLWEB_PASSWORDField;
        
        private string f24_COD_TRIBUTOField;
        
        private string cAUSALEPUNTO18_770Field;
        
        private string fORNITOREDITTA_INDIVID_ONField;
        
        private string fORNITORE_INATTIVOField;
        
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
        public string TITOLO {
            get {
                return this.tITOLOField;
            }
            set {
                this.tITOLOField = value;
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
        public string NAZIONE {
            get {
                return this.nAZIONEField;
            }
            set {
                this.nAZIONEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SPEDDESC {
            get {
                return this.sPEDDESCField;
            }
            set {
                this.sPEDDESCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SPEDINDIRIZZO {
            get {
                return this.sPEDINDIRIZZOField;
            }
            set {
                this.sPEDINDIRIZZOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SPEDCAP {
            get {
                return this.sPEDCAPField;
            }
            set {
                this.sPEDCAPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SPEDCITTA {
            get {
                return this.sPEDCITTAField;
            }
            set {
                this.sPEDCITTAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SPEDPROV {
            get {
                return this.sPEDPROVField;
            }
            set {
                this.sPEDPROVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string SPEDNAZIONE {
            get {
                return this.sPEDNAZIONEField;
            }
            set {
                this.sPEDNAZIONEField = value;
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
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PIVA {
            get {
                return this.pIVAField;
            }
            set {
                this.pIVAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TEL1 {
            get {
                return this.tEL1Field;
            }
            set {
                this.tEL1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TEL2 {
            get {
                return this.tEL2Field;
            }
            set {
                this.tEL2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TEL3 {
            get {
                return this.tEL3Field;
            }
            set {
                this.tEL3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DESCTEL1 {
            get {
                return this.dESCTEL1Field;
            }
            set {
                this.dESCTEL1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DESCTEL2 {
            get {
                return this.dESCTEL2Field;
            }
            set {
                this.dESCTEL2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DESCTEL3 {
            get {
                return this.dESCTEL3Field;
            }
            set {
                this.dESCTEL3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FAX {
            get {
                return this.fAXField;
            }
            set {
                this.fAXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string EMAIL {
            get {
                return this.eMAILField;
            }
            set {
                this.eMAILField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PEC {
            get {
                return this.pECField;
            }
            set {
                this.pECField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int FORNITORE {
            get {
                return this.fORNITOREField;
            }
            set {
                this.fORNITOREField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORNITORESpecified {
            get {
                return this.fORNITOREFieldSpecified;
            }
            set {
                this.fORNITOREFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CLIENTE {
            get {
                return this.cLIENTEField;
            }
            set {
                this.cLIENTEField = value;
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
        public string FORNITOREPAGAMENTO {
            get {
                return this.fORNITOREPAGAMENTOField;
            }
            set {
                this.fORNITOREPAGAMENTOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITOREBANCA {
            get {
                return this.fORNITOREBANCAField;
            }
            set {
                this.fORNITOREBANCAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITOREANAGRTRIBUTARIA {
            get {
                return this.fORNITOREANAGRTRIBUTARIAField;
            }
            set {
                this.fORNITOREANAGRTRIBUTARIAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITORENOME {
            get {
                return this.fORNITORENOMEField;
            }
            set {
                this.fORNITORENOMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITORECOGNOME {
            get {
                return this.fORNITORECOGNOMEField;
            }
            set {
                this.fORNITORECOGNOMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int FORNITORENASC_DATA {
            get {
                return this.fORNITORENASC_DATAField;
            }
            set {
                this.fORNITORENASC_DATAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORNITORENASC_DATASpecified {
            get {
                return this.fORNITORENASC_DATAFieldSpecified;
            }
            set {
                this.fORNITORENASC_DATAFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITORENASC_COMUNE {
            get {
                return this.fORNITORENASC_COMUNEField;
            }
            set {
                this.fORNITORENASC_COMUNEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITORENASC_PROV {
            get {
                return this.fORNITORENASC_PROVField;
            }
            set {
                this.fORNITORENASC_PROVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DOMICINDIRIZZO {
            get {
                return this.dOMICINDIRIZZOField;
            }
            set {
                this.dOMICINDIRIZZOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DOMICCAP {
            get {
                return this.dOMICCAPField;
            }
            set {
                this.dOMICCAPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DOMICCITTA {
            get {
                return this.dOMICCITTAField;
            }
            set {
                this.dOMICCITTAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DOMICPROV {
            get {
                return this.dOMICPROVField;
            }
            set {
                this.dOMICPROVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DOMICNAZIONE {
            get {
                return this.dOMICNAZIONEField;
            }
            set {
                this.dOMICNAZIONEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string INDIRIZZO_WEB {
            get {
                return this.iNDIRIZZO_WEBField;
            }
            set {
                this.iNDIRIZZO_WEBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PUBBLWEB_LOGIN {
            get {
                return this.pUBBLWEB_LOGINField;
            }
            set {
                this.pUBBLWEB_LOGINField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PUBBLWEB_PASSWORD {
            get {
                return this.pUBBLWEB_PASSWORDField;
            }
            set {
                this.pUBBLWEB_PASSWORDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string F24_COD_TRIBUTO {
            get {
                return this.f24_COD_TRIBUTOField;
            }
            set {
                this.f24_COD_TRIBUTOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CAUSALEPUNTO18_770 {
            get {
                return this.cAUSALEPUNTO18_770Field;
            }
            set {
                this.cAUSALEPUNTO18_770Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITOREDITTA_INDIVID_ON {
            get {
                return this.fORNITOREDITTA_INDIVID_ONField;
            }
            set {
                this.fORNITOREDITTA_INDIVID_ONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string FORNITORE_INATTIVO {
            get {
                return this.fORNITORE_INATTIVOField;
            }
            set {
                this.fORNITORE_INATTIVOField = value;
            }
        }
    }
}
