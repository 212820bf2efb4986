/*
 * Defines a persistent record of a condominium's fiscal domicile for the 2024 form. It holds name,
 * tax-code and address fields as plain strings. Each property writes through SetPropertyValue
 * under its own name, so XPO tracks the change and stores it in a column of the same name. None of
 * the properties carries a Size attribute, so every text column gets XPO's default string length.
 * No method in the class combines or checks the values; the class only stores them.
 */
using TormeRa.Common;
using TormeRa.Model.Fatture;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using System.Linq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    /// <summary>
    /// The validator named here is the one FluentValidation's attribute-based lookup uses for this
    /// type; its rules live in that class.
    /// </summary>
    [Validator(typeof(TormeRa.Model.AgenziaEntrate.M770.A2024.Modello770_2024_CondominioDomicilioFiscaleValidator))] //In theory is impossible to change the type which Validator is set
    public class Modello770_2024_CondominioDomicilioFiscale : TrackedEntity<Guid>
    {
        private String _codiceFiscale;
        /// <summary>
        /// Unlike the signer record, no Size attribute is set here, so XPO applies its default
        /// column length to this text and to the fields that follow.
        /// </summary>
        [DisplayName("CodiceFiscale")]
        public String CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }
            set
            {
                SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value);
            }
        }

        private String _cognome;
        [DisplayName("Cognome")]
        public String Cognome
        {
            get
            {
                return _cognome;
            }
            set
            {
                SetPropertyValue("Cognome", ref _cognome, value);
            }
        }

        private String _nome;
        [DisplayName("Nome")]
        public String Nome
        {
            get
            {
                return _nome;
            }
            set
            {
                SetPropertyValue("Nome", ref _nome, value);
            }
        }

        private String _comune;
        [DisplayName("Comune")]
        public String Comune
        {
            get
            {
                return _comune;
            }
            set
            {
                SetPropertyValue("Comune", ref _comune, value);
            }
        }

        private String _provincia;
        /// <summary>
        /// Provincia, Cap and CodiceComune are stored as free text; nothing here restricts their
        /// length or format.
        /// </summary>
        [DisplayName("Provincia")]
        public String Provincia
        {
            get
            {
                return _provincia;
            }
            set
            {
                SetPropertyValue("Provincia", ref _provincia, value);
            }
        }

        private String _codiceComune;
        [DisplayName("CodiceComune")]
        public String CodiceComune
        {
            get
            {
                return _codiceComune;
            }
            set
            {
                SetPropertyValue("CodiceComune", ref _codiceComune, value);
            }
        }

        private String _cap;
        [DisplayName("Cap")]
        public String Cap
        {
            get
            {
                return _cap;
            }
            set
            {
                SetPropertyValue("Cap", ref _cap, value);
            }
        }

        private String _tipologia;
        /// <summary>
        /// The lowercase name tipologia is used as the property name, the display name and the
        /// SetPropertyValue key alike; all three must stay equal for change tracking to name the
        /// right member.
        /// </summary>
        [DisplayName("tipologia")]
        public String tipologia
        {
            get
            {
                return _tipologia;
            }
            set
            {
                SetPropertyValue("tipologia", ref _tipologia, value);
            }
        }

        private String _indirizzo;
        [DisplayName("Indirizzo")]
        public String Indirizzo
        {
            get
            {
                return _indirizzo;
            }
            set
            {
                SetPropertyValue("Indirizzo", ref _indirizzo, value);
            }
        }

        private String _numeroCivico;
        [DisplayName("NumeroCivico")]
        public String NumeroCivico
        {
            get
            {
                return _numeroCivico;
            }
            set
            {
                SetPropertyValue("NumeroCivico", ref _numeroCivico, value);
            }
        }

        private String _frazione;
        [DisplayName("Frazione")]
        public String Frazione
        {
            get
            {
                return _frazione;
            }
            set
            {
                SetPropertyValue("Frazione", ref _frazione, value);
            }
        }

        /// <summary>
        /// Both constructors leave every field null, so a new domicile record starts empty until a
        /// caller fills it.
        /// </summary>
        public Modello770_2024_CondominioDomicilioFiscale() : base()
        {
            // This constructor is used when an object is loaded from a persistent storage.
            // Do not place any code here.
        }
        public Modello770_2024_CondominioDomicilioFiscale(Session session) : base(session)
        {
            // This constructor is used when an object is created.
            // Place any entity initialization code here.
        }

    }
}
