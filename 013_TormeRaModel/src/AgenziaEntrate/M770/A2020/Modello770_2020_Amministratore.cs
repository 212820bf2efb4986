/*
 * Defines a persisted record for a person who holds a role, with tax code, role code and dates,
 * name, birth data and an entity tax code, paired with a validator that has no rules. Each
 * property stores its value in a backing field through XPO's SetPropertyValue, which raises change
 * notification so the owning session can track edits before saving. The Validator attribute links
 * the class to that empty validator, so FluentValidation callers that resolve validators by
 * attribute get no rules and every instance passes.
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
    public class Modello770_2020_AmministratoreValidator : AbstractValidator<Modello770_2020_Amministratore>
    {
        public Modello770_2020_AmministratoreValidator()
        {
        }
    }

    [Validator(typeof(Modello770_2020_AmministratoreValidator))]
    public class Modello770_2020_Amministratore : TrackedEntity<Guid>
    {
        public Modello770_2020_Amministratore()
            : base()
        {
        }

        /// <summary>
        /// Ties the new object to the given XPO session, which then tracks its changes and saves it
        /// with the rest of that unit of work.
        /// </summary>
        public Modello770_2020_Amministratore(Session session) : base(session) { }

        #region Base

        string _codiceFiscale;
        /// <summary>
        /// Size sets the database column width: 16 characters here, against 11 for
        /// CodiceFiscaleEnte below.
        /// </summary>
        [Size(16)]
        [DisplayName("CodiceFiscale")]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            // The name string must match the property name exactly, because change notification
            // and tracking are raised under that name.
            set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
        }

        string _codiceCarica;
        [Size(2)]
        [DisplayName("CodiceCarica")]
        public string CodiceCarica
        {
            get { return _codiceCarica; }
            set { SetPropertyValue("CodiceCarica", ref _codiceCarica, value); }
        }

        /// <summary>
        /// Nullable, so null means no date has been entered, as distinct from DateTime's default
        /// value.
        /// </summary>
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
            get
            {
                return _dataCarica;
            }
            set
            {
                SetPropertyValue("DataCarica", ref _dataCarica, value);
            }
        }

        string _cognome;
        [Size(120)]
        [DisplayName("Cognome")]
        public string Cognome
        {
            get { return _cognome; }
            set { SetPropertyValue("Cognome", ref _cognome, value); }
        }

        string _nome;
        [Size(120)]
        [DisplayName("Nome")]
        public string Nome
        {
            get { return _nome; }
            set { SetPropertyValue("Nome", ref _nome, value); }
        }

        string _sesso;
        /// <summary>
        /// Only the one-character column limits this value, and no rule here checks which letters
        /// are accepted.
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

        private DateTime? _dataNascita;
        [DisplayName("DataNascita")]
        public DateTime? DataNascita
        {
            get { return _dataNascita; }
            set { SetPropertyValue("DataNascita", ref _dataNascita, value); }
        }

        string _comuneNascita;
        [Size(120)]
        [DisplayName("ComuneNascita")]
        public string ComuneNascita
        {
            get { return _comuneNascita; }
            set { SetPropertyValue("ComuneNascita", ref _comuneNascita, value); }
        }

        string _provinciaNascita;
        [Size(2)]
        [DisplayName("ProvinciaNascita")]
        public string ProvinciaNascita
        {
            get { return _provinciaNascita; }
            set { SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value); }
        }

        string _codiceFiscaleEnte;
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

        #endregion
    }
}
