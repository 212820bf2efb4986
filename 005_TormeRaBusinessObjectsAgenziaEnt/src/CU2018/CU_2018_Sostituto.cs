/*
 * Holds a tax code, a name, a phone type and number, an email, address fields and an activity
 * code. The validator requires the tax code and caps the lengths of the name, phone and email,
 * while the remaining fields have no rules. Each property is marked for YAXLib serialization and
 * raises a ReactiveUI change notification only when its value actually changes.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018
{
    public class CU_2018_SostitutoValidator : AbstractValidator<CU_2018_Sostituto>
    {
        public CU_2018_SostitutoValidator()
        {
            // Eleven to sixteen characters covers both the numeric company code and the
            // alphanumeric personal code; an empty string fails, and null fails NotNull because
            // Length skips null.
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // These three fields are optional: Length lets null through and an empty string meets
            // the zero minimum. The maximums are 60, 12 and 100 characters, so a 13-digit phone
            // number fails.
            RuleFor(x => x.Denominazione).Length(0, 60);
            RuleFor(x => x.Telefono).Length(0, 12);
            RuleFor(x => x.Email).Length(0, 100);
        }
    }

    /// <summary>
    /// The Validator attribute links this class to the validator above for any code that looks
    /// validators up by attribute.
    /// </summary>
    [Validator(typeof (CU_2018_SostitutoValidator))]
    public class CU_2018_Sostituto : BusinessObject
    {
        private string _codiceFiscale;
        private string _denominazione;
        /// <summary>
        /// An enum field starts at the value 0, so TipoTelefono always holds some value even when
        /// no phone type was chosen.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        /// <summary>
        /// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no validator rules, so the
        /// validator accepts them at any length or as null.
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
            get { return _tipoTelefono; }
            set { this.RaiseAndSetIfChanged(ref _tipoTelefono, value); }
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
