/*
 * Holds the personal data of the declaration's signatory as a persistent child of Modello770_2022.
 * Modello770_2022 creates it in AfterConstruction and refills all its fields through
 * AggiornaDatiFirmatario. Its Size attributes set the storage column lengths, and its validator
 * adds no rules.
 */
using DevExpress.Xpo;
using FluentValidation.Attributes;
using FluentValidation;
using System.ComponentModel;
using TormeRa.Common;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2022
{
    /// <summary>
    /// Has an empty constructor, so it defines no rules and validating an administrator always
    /// passes.
    /// </summary>
    public class Modello770_2022_AmministratoreValidator : AbstractValidator<Modello770_2022_Amministratore>
    {
        public Modello770_2022_AmministratoreValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2022_AmministratoreValidator))]
    public class Modello770_2022_Amministratore : TrackedEntity<System.Guid>
    {
        /// <summary>
        /// Parameterless constructor; Modello770_2022 instead uses the session constructor, so the
        /// child is saved with its declaration.
        /// </summary>
        public Modello770_2022_Amministratore()
        { }
        public Modello770_2022_Amministratore(Session session) : base(session)
        { }


        private string _codiceFiscale;

        private string _codiceCarica;

        private System.Nullable<System.DateTime> _dataAperturaFallimento;

        private System.Nullable<System.DateTime> _dataCarica;

        private string _cognome;

        private string _nome;

        private string _sesso;

        private System.Nullable<System.DateTime> _dataNascita;

        private string _comuneNascita;

        private string _provinciaNascita;

        private string _codiceFiscaleEnte;

        /// <summary>
        /// Size sets the database column length (16 here); XPO does not shorten a longer value when
        /// it is assigned.
        /// </summary>
        [Size(16)]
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

        /// <summary>
        /// Two-character column for the role code, copied from DatiFirmatario.CodiceCarica.
        /// </summary>
        [Size(2)]
        [DisplayName("CodiceCarica")]
        public string CodiceCarica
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
        /// Nullable dates let the signatory data leave this and the other dates empty;
        /// AggiornaDatiFirmatario copies nulls through.
        /// </summary>
        [DisplayName("DataAperturaFallimento")]
        public System.Nullable<System.DateTime> DataAperturaFallimento
        {
            get
            {
                return _dataAperturaFallimento;
            }
            set
            {
                SetPropertyValue("DataAperturaFallimento", ref _dataAperturaFallimento, value);
            }
        }

        [DisplayName("DataCarica")]
        public System.Nullable<System.DateTime> DataCarica
        {
            get
            {
                return _dataCarica;
            }
            set
            {
                SetPropertyValue("DataCarica", ref _dataCarica, value);
            }
        }

        [Size(120)]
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

        [Size(120)]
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

        /// <summary>
        /// A single-character column.
        /// </summary>
        [Size(1)]
        [DisplayName("Sesso")]
        public string Sesso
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

        [DisplayName("DataNascita")]
        public System.Nullable<System.DateTime> DataNascita
        {
            get
            {
                return _dataNascita;
            }
            set
            {
                SetPropertyValue("DataNascita", ref _dataNascita, value);
            }
        }

        [Size(120)]
        [DisplayName("ComuneNascita")]
        public string ComuneNascita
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

        /// <summary>
        /// Two-character column, the same width as CodiceCarica.
        /// </summary>
        [Size(2)]
        [DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita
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

        /// <summary>
        /// Eleven characters, unlike the sixteen-character CodiceFiscale of the person.
        /// </summary>
        [Size(11)]
        [DisplayName("CodiceFiscaleEnte")]
        public string CodiceFiscaleEnte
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
