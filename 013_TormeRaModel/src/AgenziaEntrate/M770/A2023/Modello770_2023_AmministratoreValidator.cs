/*
 * Defines the signer record held by a 2023 model, together with a FluentValidation validator for
 * it. Each property stores one detail through SetPropertyValue, and
 * Modello770_2023.AggiornaDatiFirmatario writes all of them at once from a DatiFirmatario. The
 * Size attributes set the XPO column lengths of the text fields. The date fields are nullable, so
 * an unknown date stays null instead of taking a default.
 */
using System;
using FluentValidation;
using FluentValidation.Attributes;

using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;
using System.ComponentModel;

using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
namespace TormeRa.Model.AgenziaEntrate.M770.A2023
{
    /// <summary>
    /// Declares no rules, so validating an Amministratore reports no failures; any checks on these
    /// fields have to be added in this class.
    /// </summary>
    public class Modello770_2023_AmministratoreValidator : AbstractValidator<Modello770_2023_Amministratore>
    {
    }//Modello770_2023_AmministratoreValidator

    [Validator(typeof(Modello770_2023_AmministratoreValidator))] //In theory is impossible to change the type which Validator is set
    public class Modello770_2023_Amministratore : TrackedEntity<Guid>
    {
        /// <summary>
        /// Neither constructor sets any value, so every field starts null until
        /// AggiornaDatiFirmatario or a caller fills it.
        /// </summary>
        public Modello770_2023_Amministratore() : base()
        { }
        public Modello770_2023_Amministratore(Session session) : base(session) { }

        private String _codiceFiscale;
        /// <summary>
        /// Size sets the column length XPO maps this text to, here 16 characters; the setter itself
        /// does not check the length of the value.
        /// </summary>
        [Size(16), DisplayName("CodiceFiscale")]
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

        private String _codiceCarica;
        /// <summary>
        /// Two-character column for CodiceCarica; the value is copied as given from DatiFirmatario.
        /// </summary>
        [Size(2), DisplayName("CodiceCarica")]
        public String CodiceCarica
        {
            get
            {
                return _codiceCarica;
            }
            set
            {
                SetPropertyValue("CodiceCarica", ref _codiceCarica, value);
            }
        }

        /// <summary>
        /// Nullable, so an unset DataAperturaFallimento stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        private Nullable<DateTime> _dataAperturaFallimento;
        [DisplayName("DataAperturaFallimento")]
        public Nullable<DateTime> DataAperturaFallimento
        {
            get { return _dataAperturaFallimento; }
            set
            {
                SetPropertyValue("DataAperturaFallimento", ref _dataAperturaFallimento, value);
            }
        }

        private Nullable<DateTime> _dataCarica;
        [DisplayName("DataCarica")]
        public Nullable<DateTime> DataCarica
        {
            get { return _dataCarica; }
            set
            {
                SetPropertyValue("DataCarica", ref _dataCarica, value);
            }
        }

        private String _cognome;
        /// <summary>
        /// Cognome, Nome and ComuneNascita each map to 120-character columns.
        /// </summary>
        [Size(120), DisplayName("Cognome")]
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
        [Size(120), DisplayName("Nome")]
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

        private String _sesso;
        /// <summary>
        /// Size(1) maps Sesso to a one-character column; nothing here checks which character is
        /// stored.
        /// </summary>
        [Size(1), DisplayName("Sesso")]
        public String Sesso
        {
            get
            {
                return _sesso;
            }
            set
            {
                SetPropertyValue("Sesso", ref _sesso, value);
            }
        }

        private Nullable<DateTime> _dataNascita;
        [DisplayName("DataNascita")]
        public Nullable<DateTime> DataNascita
        {
            get { return _dataNascita; }
            set
            {
                SetPropertyValue("DataNascita", ref _dataNascita, value);
            }
        }

        private String _comuneNascita;
        [Size(120), DisplayName("ComuneNascita")]
        public String ComuneNascita
        {
            get
            {
                return _comuneNascita;
            }
            set
            {
                SetPropertyValue("ComuneNascita", ref _comuneNascita, value);
            }
        }

        private String _provinciaNascita;
        /// <summary>
        /// Two-character column, the same size as CodiceCarica.
        /// </summary>
        [Size(2), DisplayName("ProvinciaNascita")]
        public String ProvinciaNascita
        {
            get
            {
                return _provinciaNascita;
            }
            set
            {
                SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value);
            }
        }

        private String _codiceFiscaleEnte;
        /// <summary>
        /// Sized to 11 characters, unlike the 16 used for CodiceFiscale above.
        /// </summary>
        [Size(11), DisplayName("CodiceFiscaleEnte")]
        public String CodiceFiscaleEnte
        {
            get
            {
                return _codiceFiscaleEnte;
            }
            set
            {
                SetPropertyValue("CodiceFiscaleEnte", ref _codiceFiscaleEnte, value);
            }
        }
    }
}
