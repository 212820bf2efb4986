/*
 * Persists the signatory's personal data for the 2025 770 form. Modello770_2025 creates it as an
 * aggregated child when a new form is built and fills it field by field in AggiornaDatiFirmatario,
 * which copies even null values. Size attributes set the database column length for each string.
 * The validator adds no rules.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Common.Attributes;

namespace TormeRa.Model.AgenziaEntrate.M770.A2025 {

    /// <summary>
    /// Empty rule set: validating this object through it reports no errors.
    /// </summary>
    public class Modello770_2025_AmministratoreValidator : AbstractValidator<Modello770_2025_Amministratore> {
        public Modello770_2025_AmministratoreValidator() : base() { }
    };
    [Validator(typeof(Modello770_2025_AmministratoreValidator))]
    public class Modello770_2025_Amministratore : TrackedEntity<Guid> {
        public Modello770_2025_Amministratore() : base() { }
        public Modello770_2025_Amministratore(Session session) : base(session) { }


        string _codiceFiscale;
        /// <summary>
        /// Size fixes the column at 16 characters. Longer values do not fit the mapped column.
        /// </summary>
        [Size(16)]
        [System.ComponentModel.DisplayName("CodiceFiscale")]
        public string CodiceFiscale {
			get { return _codiceFiscale; }
			set { SetPropertyValue("CodiceFiscale", ref _codiceFiscale, value); }
		}

		string _codiceCarica;
		/// <summary>
		/// Two-character column, matching the width used for ProvinciaNascita below.
		/// </summary>
		[Size(2)]
		[System.ComponentModel.DisplayName("CodiceCarica")]
		public string CodiceCarica {
			get { return _codiceCarica; }
			set { SetPropertyValue("CodiceCarica", ref _codiceCarica, value); }
		}

		DateTime? _dataAperturaFallimento;
		[System.ComponentModel.DisplayName("DataAperturaFallimento")]
		public DateTime? DataAperturaFallimento {
			get { return _dataAperturaFallimento; }
			set { SetPropertyValue("DataAperturaFallimento", ref _dataAperturaFallimento, value); }
		}

		DateTime? _dataCarica;
		[System.ComponentModel.DisplayName("DataCarica")]
		public DateTime? DataCarica {
			get { return _dataCarica; }
			set { SetPropertyValue("DataCarica", ref _dataCarica, value); }
		}

		string _cognome;
		/// <summary>
		/// Cognome, Nome and ComuneNascita each allow up to 120 characters in the database.
		/// </summary>
		[Size(120)]
		[System.ComponentModel.DisplayName("Cognome")]
		public string Cognome {
			get { return _cognome; }
			set { SetPropertyValue("Cognome", ref _cognome, value); }
		}

		string _nome;
		[Size(120)]
		[System.ComponentModel.DisplayName("Nome")]
		public string Nome {
			get { return _nome; }
			set { SetPropertyValue("Nome", ref _nome, value); }
		}

		string _sesso;
		/// <summary>
		/// Single-character column for the sex code copied from DatiFirmatario.
		/// </summary>
		[Size(1)]
		[System.ComponentModel.DisplayName("Sesso")]
		public string Sesso {
			get { return _sesso; }
			set { SetPropertyValue("Sesso", ref _sesso, value); }
		}

		DateTime? _dataNascita;
		[System.ComponentModel.DisplayName("DataNascita")]
		public DateTime? DataNascita {
			get { return _dataNascita; }
			set { SetPropertyValue("DataNascita", ref _dataNascita, value); }
		}

		string _comuneNascita;
		[Size(120)]
		[System.ComponentModel.DisplayName("ComuneNascita")]
		public string ComuneNascita {
			get { return _comuneNascita; }
			set { SetPropertyValue("ComuneNascita", ref _comuneNascita, value); }
		}

		string _provinciaNascita;
		[Size(2)]
		[System.ComponentModel.DisplayName("ProvinciaNascita")]
		public string ProvinciaNascita {
			get { return _provinciaNascita; }
			set { SetPropertyValue("ProvinciaNascita", ref _provinciaNascita, value); }
		}

		string _codiceFiscaleEnte;
		/// <summary>
		/// Eleven-character column, shorter than the sixteen allowed for CodiceFiscale above.
		/// </summary>
		[Size(11)]
		[System.ComponentModel.DisplayName("CodiceFiscaleEnte")]
		public string CodiceFiscaleEnte {
			get { return _codiceFiscaleEnte; }
			set { SetPropertyValue("CodiceFiscaleEnte", ref _codiceFiscaleEnte, value); }
		}
	}
}
