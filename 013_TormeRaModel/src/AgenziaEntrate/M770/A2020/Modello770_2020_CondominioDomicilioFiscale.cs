/*
 * Defines a persisted address-and-person record used as a condominium's fiscal domicile, with tax
 * code, name, town, province, town code, postal code, type, street, house number and hamlet. Every
 * property is a plain string that stores its value through XPO's SetPropertyValue, so each change
 * is tracked by the owning session. None of the columns declares a Size, so each uses XPO's
 * default string length. The attached validator has no rules, so FluentValidation accepts any
 * combination of values, including all nulls.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
using FluentValidation;
using FluentValidation.Attributes;
using MoreLinq;

namespace TormeRa.Model.AgenziaEntrate.M770.A2020
{
    public class Modello770_2020_CondominioDomicilioFiscaleValidator : AbstractValidator<Modello770_2020_CondominioDomicilioFiscale>
    {
        public Modello770_2020_CondominioDomicilioFiscaleValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2020_CondominioDomicilioFiscaleValidator))]
    public class Modello770_2020_CondominioDomicilioFiscale : TrackedEntity<Guid>
    {
        public Modello770_2020_CondominioDomicilioFiscale()
            : base()
        {
        }

        /// <summary>
        /// Session-bound constructor; Modello770_2020_Condominio uses it in AfterConstruction to
        /// create this record inside its own session.
        /// </summary>
        public Modello770_2020_CondominioDomicilioFiscale(Session session) : base(session) { }

        #region Base

        string _codiceFiscale;
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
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

        string _cognome;
        [DisplayName("Cognome")]
        public string Cognome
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

        string _nome;
        [DisplayName("Nome")]
        public string Nome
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

        string _comune;
        [DisplayName("Comune")]
        public string Comune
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

        string _provincia;
        [DisplayName("Provincia")]
        public string Provincia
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

        /// <summary>
        /// Stored alongside Comune as a separate string, and nothing here keeps the two consistent.
        /// </summary>
        string _codiceComune;
        [DisplayName("CodiceComune")]
        public string CodiceComune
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

        /// <summary>
        /// Kept as a string, so leading zeros in the postal code are preserved instead of being
        /// lost as they would be in a number.
        /// </summary>
        string _cap;
        [DisplayName("Cap")]
        public string Cap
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

        /// <summary>
        /// The property is spelled in lowercase, and the display name and the SetPropertyValue name
        /// string use the same spelling, so any rename must change all three together.
        /// </summary>
        string _tipologia;
        [DisplayName("tipologia")]
        public string tipologia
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

        string _indirizzo;
        [DisplayName("Indirizzo")]
        public string Indirizzo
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

        /// <summary>
        /// A string rather than a number, so values with letters or slashes can be stored as
        /// entered.
        /// </summary>
        string _numeroCivico;
        [DisplayName("NumeroCivico")]
        public string NumeroCivico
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

        string _frazione;
        [DisplayName("Frazione")]
        public string Frazione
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
        #endregion
    }
}
