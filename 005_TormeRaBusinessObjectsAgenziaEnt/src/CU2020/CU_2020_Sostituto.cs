/*
 * Holds the withholding agent's identity and contact details as change-notifying properties
 * serialized by YAXLib. Its validator makes the tax code the only required field and caps the
 * lengths of name, phone and email. The address and activity fields have no rules. The phone kind
 * is an enum whose members carry one-letter short descriptions.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020
{
    using FluentValidation;
    using FluentValidation.Attributes;

    using ReactiveUI;

    using YAXLib;

    /// <summary>
    /// CodiceFiscale must be 11 to 16 characters, so unlike the other length rules an empty string
    /// fails. A null value fails NotNull, because the length check skips null.
    /// </summary>
    public class CU_2020_SostitutoValidator : AbstractValidator<CU_2020_Sostituto>
    {
        public CU_2020_SostitutoValidator()
        {
            RuleFor(x => x.CodiceFiscale)
                .NotNull()
                .Length(11, 16);
            // These three accept empty or null and fail only when they run past their limits, for
            // example a 13-character Telefono.
            RuleFor(x => x.Denominazione)
                .Length(0, 60);
            RuleFor(x => x.Telefono)
                .Length(0, 12);
            // Email is checked for length only, not for format.
            RuleFor(x => x.Email)
                .Length(0, 100);
        }
    }

    /// <summary>
    /// The attribute links the class to the validator above, so an attribute-based lookup can find
    /// it.
    /// </summary>
    [Validator(typeof(CU_2020_SostitutoValidator))]
    public class CU_2020_Sostituto : BusinessObject
    {
        private string _codiceFiscale;
        private string _denominazione;
        /// <summary>
        /// With no initializer it starts as Telefono, the enum's first member at value 0, so a new
        /// agent reads as having a phone number rather than a fax.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        /// <summary>
        /// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no validator rule, so any
        /// length, or null, passes.
        /// </summary>
        private string _comune;
        private string _provincia;
        private string _cap;
        private string _indirizzo;
        private string _codiceAttivita;

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }
        }

        [YAXSerializableField]
        public string Denominazione
        {
            get { return _denominazione; }
            set { this.RaiseAndSetIfChanged(ref _denominazione, value); }
        }

        [YAXSerializableField]
        public TipoTelefonoCertificazioneUnica TipoTelefono
        {
            get => _tipoTelefono;
            set => this.RaiseAndSetIfChanged(ref _tipoTelefono, value);
        }

        [YAXSerializableField]
        public string Telefono
        {
            get { return _telefono; }
            set { this.RaiseAndSetIfChanged(ref _telefono, value); }
        }

        [YAXSerializableField]
        public string Email
        {
            get { return _email; }
            set { this.RaiseAndSetIfChanged(ref _email, value); }
        }

        [YAXSerializableField]
        public string Comune
        {
            get { return _comune; }
            set { this.RaiseAndSetIfChanged(ref _comune, value); }
        }

        [YAXSerializableField]
        public string Provincia
        {
            get { return _provincia; }
            set { this.RaiseAndSetIfChanged(ref _provincia, value); }
        }

        [YAXSerializableField]
        public string Cap
        {
            get { return _cap; }
            set { this.RaiseAndSetIfChanged(ref _cap, value); }
        }

        [YAXSerializableField]
        public string Indirizzo
        {
            get { return _indirizzo; }
            set { this.RaiseAndSetIfChanged(ref _indirizzo, value); }
        }

        [YAXSerializableField]
        public string CodiceAttivita
        {
            get { return _codiceAttivita; }
            set { this.RaiseAndSetIfChanged(ref _codiceAttivita, value); }
        }
    }
}
