/*
 * Holds the identification, contact and address data of the party modelled by CU_2024_Sostituto as
 * a reactive business object serialized through YAXLib. CU_2024_SostitutoValidator, linked by the
 * Validator attribute, requires a fiscal code and caps the length of the name, phone and email
 * fields.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2024
{
    using FluentValidation;
    using FluentValidation.Attributes;
    using ReactiveUI;
    using YAXLib;

    public class CU_2024_SostitutoValidator : AbstractValidator<CU_2024_Sostituto>
    {
        public CU_2024_SostitutoValidator()
        {
            // CodiceFiscale is the only required field. NotNull rejects null, and Length(11, 16)
            // then rejects any string shorter than 11 or longer than 16 characters, so an empty
            // string fails. An 11-character and a 16-character code both pass, and so does a
            // 13-character one, because the rule checks a range and not two exact lengths.
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // These rules only cap length, and null or empty values pass; for example, a
            // 61-character Denominazione fails but a missing one does not.
            RuleFor(x => x.Denominazione).Length(0, 60);
            RuleFor(x => x.Telefono).Length(0, 12);
            RuleFor(x => x.Email).Length(0, 100);
        }
    }

    [Validator(typeof(CU_2024_SostitutoValidator))]
    public class CU_2024_Sostituto : BusinessObject
    {
        #region Proprietà

        private string _codiceFiscale;

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => this._codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref this._codiceFiscale, value);
        }

        private string _denominazione;

        [YAXSerializableField]
        public string Denominazione
        {
            get => this._denominazione;
            set => this.RaiseAndSetIfChanged(ref this._denominazione, value);
        }

        /// <summary>
        /// An enum with no validator rule, so it starts at the enum's zero value, and nothing in
        /// this class ties it to whether Telefono is filled.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;

        [YAXSerializableField]
        public TipoTelefonoCertificazioneUnica TipoTelefono
        {
            get => this._tipoTelefono;
            set => this.RaiseAndSetIfChanged(ref this._tipoTelefono, value);
        }

        private string _telefono;

        [YAXSerializableField]
        public string Telefono
        {
            get => this._telefono;
            set => this.RaiseAndSetIfChanged(ref this._telefono, value);
        }

        private string _email;

        [YAXSerializableField]
        public string Email
        {
            get => this._email;
            set => this.RaiseAndSetIfChanged(ref this._email, value);
        }

        /// <summary>
        /// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no rules in the validator, so
        /// a null value or a value of any length passes validation.
        /// </summary>
        private string _comune;

        [YAXSerializableField]
        public string Comune
        {
            get => this._comune;
            set => this.RaiseAndSetIfChanged(ref this._comune, value);
        }

        private string _provincia;

        [YAXSerializableField]
        public string Provincia
        {
            get => this._provincia;
            set => this.RaiseAndSetIfChanged(ref this._provincia, value);
        }

        private string _cap;

        [YAXSerializableField]
        public string Cap
        {
            get => this._cap;
            set => this.RaiseAndSetIfChanged(ref this._cap, value);
        }

        private string _indirizzo;

        [YAXSerializableField]
        public string Indirizzo
        {
            get => this._indirizzo;
            set => this.RaiseAndSetIfChanged(ref this._indirizzo, value);
        }

        private string _codiceAttivita;

        [YAXSerializableField]
        public string CodiceAttivita
        {
            get => this._codiceAttivita;
            set => this.RaiseAndSetIfChanged(ref this._codiceAttivita, value);
        }

        #endregion Proprietà
    }
}
