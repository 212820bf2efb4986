/*
 * Stores the signatory of a 2024 form 770: personal identity, role code, appointment and
 * bankruptcy dates, and the tax code of the entity represented. Modello770_2024 creates one for
 * each new form, and its AggiornaDatiFirmatario overwrites all of these fields together. Each
 * setter goes through SetPropertyValue, so XPO records the change for saving. The Size attributes
 * fix the database column lengths.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2024
{
    /// <summary>
    /// Declares no rules, so validating an instance reports no errors.
    /// </summary>
    public class Modello770_2024_AmministratoreValidator : AbstractValidator<Modello770_2024_Amministratore>
    {

    }

    [Validator(typeof(Modello770_2024_AmministratoreValidator))]
    public class Modello770_2024_Amministratore : TrackedEntity<Guid>
    {
        public Modello770_2024_Amministratore()
        {
        }

        public Modello770_2024_Amministratore(Session session) : base(session)
        {
        }

        /// <summary>
        /// 16 matches the length of an Italian personal tax code. CodiceFiscaleEnte below allows
        /// 11, the length of the code for a non-person entity.
        /// </summary>
        [Size(16)]
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale { get => _codiceFiscale; set => SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        [Size(2)]
        [DisplayName("CodiceCarica")]
        public string CodiceCarica { get => _codiceCarica; set => SetPropertyValue("CodiceCarica", ref _codiceCarica, value); }
        /// <summary>
        /// Nullable, so null means no date was given. AggiornaDatiFirmatario copies a null through
        /// as it is.
        /// </summary>
        [DisplayName("DataAperturaFallimento")]
        public DateTime? DataAperturaFallimento { get => _dataAperturaFallimento; set => SetPropertyValue("DataAperturaFallimento", ref _dataAperturaFallimento, value); }
        [DisplayName("DataCarica")]
        public DateTime? DataCarica { get => _dataCarica; set => SetPropertyValue("DataCarica", ref _dataCarica, value); }
        [Size(120)]
        [DisplayName("Cognome")]
        public string Cognome { get => _cognome; set => SetPropertyValue("Cognome", ref _cognome, value); }
        [Size(120)]
        [DisplayName("Nome")]
        public string Nome { get => _nome; set => SetPropertyValue("Nome", ref _nome, value); }
        /// <summary>
        /// Column length of one character.
        /// </summary>
        [Size(1)]
        [DisplayName("Sesso")]
        public string Sesso { get => _sesso; set => SetPropertyValue("Sesso", ref _sesso, value); }
        [DisplayName("DataNascita")]
        public DateTime? DataNascita { get => _dataNascita; set => SetPropertyValue("DataNascita", ref _dataNascita, value); }
        [Size(120)]
        [DisplayName("ComuneNascita")]
        public string ComuneNascita { get => _comuneNascita; set => SetPropertyValue("ComuneNascita", ref _comuneNascita, value); }
        /// <summary>
        /// Two characters, the same length as CodiceCarica.
        /// </summary>
        [Size(2)]
        [DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita { get => _provinciaNascita; set => SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value); }
        [Size(11)]
        [DisplayName("CodiceFiscaleEnte")]
        public string CodiceFiscaleEnte { get => _codiceFiscaleEnte; set => SetPropertyValue("CodiceFiscaleEnte", ref _codiceFiscaleEnte, value); }

        private string _codiceFiscale;
        private string _codiceCarica;
        private DateTime? _dataAperturaFallimento;
        private DateTime? _dataCarica;
        private string _cognome;
        private string _nome;
        private string _sesso;
        private DateTime? _dataNascita;
        private string _comuneNascita;
        private string _provinciaNascita;
        private string _codiceFiscaleEnte;
    }
}
