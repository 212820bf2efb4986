namespace TormeRa.ImportExport.Import.Danea.DaneaXML
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Root {
        
        private RootDomuStudio domuStudioField;
        
        public RootDomuStudio DomuStudio {
            get {
                return this.domuStudioField;
            }
            set {
                this.domuStudioField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class RootDomuStudio {
        
        private RootDomuStudioT_Anagrafica[] t_AnagraficaField;
        
        private RootDomuStudioTUnita_Tipi[] tUnita_TipiField;
        
        private RootDomuStudioT_Condomini_Generale t_Condomini_GeneraleField;
        
        private string versioneField;
        
        private string tipoFileField;
        
        private string nomeCondominioField;
        
        private byte versionePCField;
        
        private bool versionePCFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute("T_Anagrafica")]
        public RootDomuStudioT_Anagrafica[] T_Anagrafica {
            get {
                return this.t_AnagraficaField;
            }
            set {
                this.t_AnagraficaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TUnita_Tipi")]
        public RootDomuStudioTUnita_Tipi[] TUnita_Tipi {
            get {
                return this.tUnita_TipiField;
            }
            set {
                this.tUnita_TipiField = value;
            }
        }
        
        public RootDomuStudioT_Condomini_Generale T_Condomini_Generale {
            get {
                return this.t_Condomini_GeneraleField;
            }
            set {
                this.t_Condomini_GeneraleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Versione {
            get {
                return this.versioneField;
            }
            set {
                this.versioneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string TipoFile {
            get {
                return this.tipoFileField;
            }
            set {
                this.tipoFileField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NomeCondominio {
            get {
                return this.nomeCondominioField;
            }
            set {
                this.nomeCondominioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte VersionePC {
            get {
                return this.versionePCField;
            }
            set {
                this.versionePCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VersionePCSpecified {
            get {
                return this.versionePCFieldSpecified;
            }
            set {
                this.versionePCFieldSpecified = value;
            }
        }
    }
}
