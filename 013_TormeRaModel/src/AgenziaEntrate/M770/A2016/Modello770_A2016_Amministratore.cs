/*
 * Defines the signer record reached through Modello770_2016.Amministratore, together with the
 * FluentValidation validator bound to it by attribute. As a TrackedEntity keyed by Guid, it is
 * persisted by XPO through SetPropertyValue. Modello770_2016.AggiornaDatiFirmatario fills all of
 * its fields at once. The Size attributes set the database column length for the string fields,
 * and nothing here trims a longer value before it is stored.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;

using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;
namespace TormeRa.Model.AgenziaEntrate.M770.A2016
{
    /// <summary>
    /// The Validator attribute on the entity below links this validator to it.
    /// </summary>
    public class Modello770_2016_AmministratoreValidator : AbstractValidator<Modello770_2016_Amministratore>
    {
        public Modello770_2016_AmministratoreValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2016_AmministratoreValidator))]
    public class Modello770_2016_Amministratore : TormeRa.Common.TrackedEntity<Guid>
    {
        public Modello770_2016_Amministratore() { }
        /// <summary>
        /// Modello770_2016.AfterConstruction builds the signer through this constructor in the
        /// parent's Session, so both are committed together.
        /// </summary>
        public Modello770_2016_Amministratore(Session session) : base(session) { }

        private string _codiceFiscale;
        /// <summary>
        /// Size(16) fixes the column length for CodiceFiscale. The value arrives from
        /// DatiFirmatario.CodiceFiscale with no length check here.
        /// </summary>
        [DisplayName("CodiceFiscale"), Size(16)]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        private string _codiceCarica;
        /// <summary>
        /// This is a two-character column, and AggiornaDatiFirmatario copies CodiceCarica into it
        /// as given.
        /// </summary>
        [DisplayName("CodiceCarica"), Size(2)]
        public string CodiceCarica
        {
            get { return _codiceCarica; }
            set { SetPropertyValue("CodiceCarica", ref _codiceCarica, value); }
        }

        private DateTime? _dataAperturaFallimento;
        [DisplayName("DataAperturaFallimento")]
        public DateTime? DataAperturaFallimento
        {
            get { return _dataAperturaFallimento; }
            set { SetPropertyValue("DataAperturaFallimento", ref _dataAperturaFallimento, value); }
        }

        private DateTime? _dataCarica;
        [DisplayName("DataCarica")]
        public DateTime? DataCarica
        {
            get { return _dataCarica; }
            set { SetPropertyValue("DataCarica", ref _dataCarica, value); }
        }

        private string _cognome;
        [DisplayName("Cognome"), Size(120)]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        private string _nome;
        [DisplayName("Nome"), Size(120)]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        private string _sesso;
        /// <summary>
        /// Sesso is a one-character column.
        /// </summary>
        [DisplayName("Sesso"), Size(1)]
        public string Sesso
        {
            get { return _sesso; }
            set { SetPropertyValue("Sesso", ref _sesso, value); }
        }

        private DateTime? _dataNascita;
        [DisplayName("DataNascita")]
        public DateTime? DataNascita
        {
            get { return _dataNascita; }
            set { SetPropertyValue("DataNascita", ref _dataNascita, value); }
        }

        private string _comuneNascita;
        [DisplayName("ComuneNascita"), Size(120)]
        public string ComuneNascita
        {
            get { return _comuneNascita; }
            set { SetPropertyValue("ComuneNascita", ref _comuneNascita, value); }
        }

        private string _provinciaNascita;
        [DisplayName("ProvinciaNascita"), Size(2)]
        public string ProvinciaNascita
        {
            get { return _provinciaNascita; }
            set { SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value); }
        }

        private string _codiceFiscaleEnte;
        /// <summary>
        /// The column is Size(11), shorter than the 16 allowed for CodiceFiscale above.
        /// </summary>
        [DisplayName("CodiceFiscaleEnte"), Size(11)]
        public string CodiceFiscaleEnte
        {
            get { return _codiceFiscaleEnte; }
            set { SetPropertyValue("CodiceFiscaleEnte", ref _codiceFiscaleEnte, value); }
        }

        
    }
}
