/*
 * Stores the person who signs the form: identity, birth data, the role code with its start date,
 * the entity's tax code and a nullable bankruptcy-opening date. Modello770_2019 creates one of
 * these for each new form and fills every field through AggiornaDatiFirmatario. The matching
 * validator is registered through the Validator attribute.
 */
using TormeRa.BusinessObjects;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.AgenziaEntrate.M770.A2019
{
    /// <summary>
    /// Registered on the entity below through the Validator attribute; any rules added to its
    /// constructor apply whenever FluentValidation validates an instance.
    /// </summary>
    public class Modello770_2019_AmministratoreValidator : AbstractValidator<Modello770_2019_Amministratore>
    {
        public Modello770_2019_AmministratoreValidator()
        {

        }
    }

    [Validator(typeof(Modello770_2019_AmministratoreValidator))]
    public class Modello770_2019_Amministratore : TrackedEntity<Guid>
    {
        public Modello770_2019_Amministratore()
            : base()
        {
        }

        /// <summary>
        /// Modello770_2019 uses this Session overload, so the record is created in the form's own
        /// Session.
        /// </summary>
        public Modello770_2019_Amministratore(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Size sets the XPO column length: 16 characters here, 2 for CodiceCarica and
        /// ProvinciaNascita, 1 for Sesso, 11 for CodiceFiscaleEnte and 120 for the name and
        /// birthplace fields.
        /// </summary>
        [Size(16)]
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale { get => _codiceFiscale; set => SetPropertyValue(nameof(CodiceFiscale), ref _codiceFiscale, value); }

        [Size(2)]
        [DisplayName("CodiceCarica")]
        public string CodiceCarica { get => _codiceCarica; set => SetPropertyValue(nameof(CodiceCarica), ref _codiceCarica, value); }

        /// <summary>
        /// The dates are nullable, so an unset date stays null rather than DateTime.MinValue, and
        /// AggiornaDatiFirmatario can copy a null into them.
        /// </summary>
        [DisplayName("DataAperturaFallimento")]
        public DateTime? DataAperturaFallimento { get => _dataAperturaFallimento; set => SetPropertyValue(nameof(DataAperturaFallimento), ref _dataAperturaFallimento, value); }

        [DisplayName("DataCarica")]
        public DateTime? DataCarica { get => _dataCarica; set => SetPropertyValue(nameof(DataCarica), ref _dataCarica, value); }

        [Size(120)]
        [DisplayName("Cognome")]
        public string Cognome { get => _cognome; set => SetPropertyValue(nameof(Cognome), ref _cognome, value); }

        [Size(120)]
        [DisplayName("Nome")]
        public string Nome { get => _nome; set => SetPropertyValue(nameof(Nome), ref _nome, value); }

        [Size(1)]
        [DisplayName("Sesso")]
        public string Sesso { get => _sesso; set => SetPropertyValue(nameof(Sesso), ref _sesso, value); }

        [DisplayName("DataNascita")]
        public DateTime? DataNascita { get => _dataNascita; set => SetPropertyValue(nameof(DataNascita), ref _dataNascita, value); }

        [Size(120)]
        [DisplayName("ComuneNascita")]
        public string ComuneNascita { get => _comuneNascita; set => SetPropertyValue(nameof(ComuneNascita), ref _comuneNascita, value); }

        [Size(2)]
        [DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita { get => _provinciaNascita; set => SetPropertyValue(nameof(ProvinciaNascita), ref _provinciaNascita, value); }

        [Size(11)]
        [DisplayName("CodiceFiscaleEnte")]
        public string CodiceFiscaleEnte { get => _codiceFiscaleEnte; set => SetPropertyValue(nameof(CodiceFiscaleEnte), ref _codiceFiscaleEnte, value); }

        #region Private Fields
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
        #endregion
    }
}
