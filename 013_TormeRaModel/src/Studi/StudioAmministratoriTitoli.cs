/*
 * Stores, per StudioAmministratori, the heading labels of five report sections: each section is a
 * struct holding a title and two column captions, and XPO persists each struct inside the owning
 * row under the column prefix given by its Persistent attribute. Both constructors call Init, so
 * every instance starts with the Italian default labels before any other value is assigned.
 * SectionTitleConverter turns any of these structs into a single semicolon-separated string for
 * display.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
namespace TormeRa.Model.Studi
{
    public class StudioAmministratoriTitoli : ConvertedEntity<Guid>
    {
        /// <summary>
        /// Section fields are value types: reading a property returns a copy, so changing one
        /// caption means building a changed struct and assigning it back through the setter, which
        /// is what lets SetPropertyValue see the change.
        /// </summary>
        private CE_section _contoEconomico;
        private GF_section _gestioneFinanziaria;
        private CDF_section _creditiDebitiVsFornitori;
        private SP_section _statoPatrimoniale;
        private VOG_section _versamentiOltreGestione;
        private StudioAmministratori _studio;

        #region Concrete persistent properties


        /// <summary>
        /// Persistent("CE_") prefixes the struct's members in the table, so each section gets its
        /// own set of columns; changing a prefix changes the column names.
        /// </summary>
        [Category("Titoli"), DisplayName("Conto economico"), PropertyOrder(1), Description("Sezione conto economico")]
        [Persistent("CE_")]
        public CE_section ContoEconomico
        {
            get { return _contoEconomico; }
            set { SetPropertyValue(nameof(ContoEconomico), ref _contoEconomico, value); }
        }

        [Category("Titoli"), DisplayName("Gestione finanziaria"), PropertyOrder(1), Description("Sezione gestione finanziaria")]
        [Persistent("GF_")]
        public GF_section GestioneFinanziaria
        {
            get { return _gestioneFinanziaria; }
            set { SetPropertyValue(nameof(GestioneFinanziaria), ref _gestioneFinanziaria, value); }
        }


        [Category("Titoli"), DisplayName("Debiti/Crediti vs Fornitori"), PropertyOrder(1), Description("Sezione crediti e debiti verso fornitori")]
        [Persistent("CDF_")]
        public CDF_section CreditiDebitiVsFornitori
        {
            get { return _creditiDebitiVsFornitori; }
            set { SetPropertyValue(nameof(CreditiDebitiVsFornitori), ref _creditiDebitiVsFornitori, value); }
        }

        [Category("Titoli"), DisplayName("Stato patrimoniale"), PropertyOrder(1), Description("Sezione stato patrimoniale")]
        [Persistent("SP_")]
        public SP_section StatoPatrimoniale
        {
            get { return _statoPatrimoniale; }
            set { SetPropertyValue(nameof(StatoPatrimoniale), ref _statoPatrimoniale, value); }
        }

        [Category("Titoli"), DisplayName("Fondo Incassi oltre gestione"), PropertyOrder(1), Description("Sezione Fondo Incassi oltre gestione")]
        [Persistent("VOG_")]
        public VOG_section VersamentiOltreGestione
        {
            get { return _versamentiOltreGestione; }
            set { SetPropertyValue(nameof(VersamentiOltreGestione), ref _versamentiOltreGestione, value); }
        }


        #endregion


        public StudioAmministratoriTitoli() : base()
        {
            Init();
        }

        public StudioAmministratoriTitoli(Session session) : base(session)
        {
            Init();
        }

        /// <summary>
        /// Builds the defaults with object initializers rather than the struct constructors, so
        /// OptSaldiInTesta on ContoEconomico stays false; each assignment goes through the property
        /// setters like any later change.
        /// </summary>
        private void Init()
        {
            //default initialization
            ContoEconomico = new CE_section() { Titolo = "CONTO ECONOMICO", VoceaCredito = "Ricavi", VoceaDebito = "Costi" };
            GestioneFinanziaria = new GF_section() { Titolo = "GESTIONE FINANZIARIA", VoceaCredito = "Entrate", VoceaDebito = "Uscite" };
            CreditiDebitiVsFornitori = new CDF_section() { Titolo = "CREDITI/DEBITI VERSO FORNITORI", VoceaCredito = "Crediti", VoceaDebito = "Debiti" };
            StatoPatrimoniale = new SP_section() { Titolo = "STATO PATRIMONIALE", VoceaCredito = "Attività", VoceaDebito = "Passività" };
            VersamentiOltreGestione = new VOG_section() { Titolo = "INCASSI OLTRE GESTIONE", VoceaCredito = "Attività", VoceaDebito = "Passività" };
        }
        public StudioAmministratori Studio 
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }

    }

    /// <summary>
    /// Implements section, which must be an interface since structs cannot inherit classes; the
    /// converter reads Titolo, VoceaDebito and VoceaCredito through it, and only this section adds
    /// OptSaldiInTesta.
    /// </summary>
    public struct CE_section : section
    {
        /// <summary>
        /// Sets the same properties that Init fills through object initializers, plus the flag.
        /// </summary>
        public CE_section(string title, string voceadebito, string voceacredito, bool optSaldiInTesta)
        {
            Titolo = title;
            VoceaDebito = voceadebito;
            VoceaCredito = voceacredito;
            OptSaldiInTesta = optSaldiInTesta;
        }
        [DisplayName("Titolo"), PropertyOrder(1), Description("Titolo della sezione")]

        public string Titolo { get; set; }
        [DisplayName("Costi"), PropertyOrder(1), Description("Titolo colonna costi")]

        public string VoceaDebito { get; set; }

        [DisplayName("Ricavi"), PropertyOrder(1), Description("Titolo colonna ricavi")]

        public string VoceaCredito { get; set; }

        /// <summary>
        /// Appears as the fourth element of the string produced by SectionTitleConverter.
        /// </summary>
        [DisplayName("Saldi in testa"), PropertyOrder(1), Description("Saldi in testa")]
        public bool OptSaldiInTesta { get; set; }
    }

    /// <summary>
    /// Same shape as CE_section without OptSaldiInTesta; GF_section, CDF_section, SP_section and
    /// VOG_section share this three-property layout and differ only in their captions and attribute
    /// texts.
    /// </summary>
    public struct GF_section : section
    {
        public GF_section(string title, string voceadebito, string voceacredito)
        {
            Titolo = title;
            VoceaDebito = voceadebito;
            VoceaCredito = voceacredito;
        }

        [DisplayName("Titolo"), PropertyOrder(1), Description("Titolo della sezione")]
        public string Titolo { get; set; }
        [DisplayName("Uscite"), PropertyOrder(1), Description("Titolo colonna uscite")]
        public string VoceaDebito { get; set; }
        [DisplayName("Entrate"), PropertyOrder(1), Description("Titolo colonna Entrate")]
        public string VoceaCredito { get; set; }
    }

    public struct CDF_section : section
    {
        public CDF_section(string title, string voceadebito, string voceacredito)
        {
            Titolo = title;
            VoceaDebito = voceadebito;
            VoceaCredito = voceacredito;
        }

        [DisplayName("Titolo"), PropertyOrder(1), Description("Titolo della sezione")]
        public string Titolo { get; set; }
        [DisplayName("Crediti"), PropertyOrder(1), Description("Titolo colonna Crediti")]
        public string VoceaDebito { get; set; }
        [DisplayName("Debiti"), PropertyOrder(1), Description("Titolo colonna Debiti")]
        public string VoceaCredito { get; set; }
    }

    public struct SP_section : section
    {
        public SP_section(string title, string voceadebito, string voceacredito)
        {
            Titolo = title;
            VoceaDebito = voceadebito;
            VoceaCredito = voceacredito;
        }

        [DisplayName("Titolo"), PropertyOrder(1), Description("Titolo della sezione")]
        public string Titolo { get; set; }
        [DisplayName("Attività"), PropertyOrder(1), Description("Titolo colonna Attività")]
        public string VoceaDebito { get; set; }
        [DisplayName("Passività"), PropertyOrder(1), Description("Titolo colonna Passività")]
        public string VoceaCredito { get; set; }
    }

    public struct VOG_section : section
    {
        public VOG_section(string title, string voceadebito, string voceacredito)
        {
            Titolo = title;
            VoceaDebito = voceadebito;
            VoceaCredito = voceacredito;
        }

        [DisplayName("Titolo"), PropertyOrder(1), Description("Titolo della sezione")]
        public string Titolo { get; set; }
        [DisplayName("Attività"), PropertyOrder(1), Description("Titolo colonna Attività")]
        public string VoceaDebito { get; set; }
        [DisplayName("Passività"), PropertyOrder(1), Description("Titolo colonna Passività")]
        public string VoceaCredito { get; set; }
    }

    /// <summary>
    /// Display converter for section structs: ExpandableObjectConverter lets a property grid expand
    /// the struct into its members, while ConvertTo supplies the collapsed one-line summary.
    /// </summary>
    public class SectionTitleConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Only conversion to string is handled here; every other destination type falls
            // through to the base converter.
            if (destinationType == typeof(string))
            {
                // A null value yields an empty string instead of reaching the cast.
                if (value == null)
                    return string.Empty;
                // value must implement section, otherwise this cast throws InvalidCastException.
                section s = (section)value;
                // CE_section alone adds its flag: with Init's defaults the result is "CONTO
                // ECONOMICO; Costi; Ricavi; False", while GestioneFinanziaria gives "GESTIONE
                // FINANZIARIA; Uscite; Entrate".
                if (s is CE_section)
                {
                    CE_section ce = (CE_section)s;
                    return string.Format("{0}; {1}; {2}; {3}", s.Titolo, s.VoceaDebito, s.VoceaCredito, ce.OptSaldiInTesta);
                }
                else
                    return s.Titolo + "; " + s.VoceaDebito + "; " + s.VoceaCredito;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

    }


}
