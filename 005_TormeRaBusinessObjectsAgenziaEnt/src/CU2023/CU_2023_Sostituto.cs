/*
 * Holds the CU 2023 Sostituto data: CodiceFiscale, Denominazione, a phone type and number, Email,
 * the address fields Comune, Provincia, Cap and Indirizzo, and CodiceAttivita. Each property
 * writes its private field through RaiseAndSetIfChanged, so bound views see PropertyChanged only
 * on a real change, and YAXLib serializes every property marked YAXSerializableField.
 * CU_2023_SostitutoValidator, named by the Validator attribute, makes CodiceFiscale the only
 * required field and caps three other string lengths.
 */
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Results;
using ReactiveUI;
using YAXLib;


namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023
{
    [Validator(typeof(CU_2023_SostitutoValidator))]
    public partial class CU_2023_Sostituto : BusinessObject
    {
        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => _codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
        }

        [YAXSerializableField]
        public string Denominazione
        {
            get => _denominazione;
            set => this.RaiseAndSetIfChanged(ref _denominazione, value);
        }

        /// <summary>
        /// A non-nullable enum, so until it is set it holds the enum's zero value, which
        /// serialization writes like any chosen value.
        /// </summary>
        [YAXSerializableField]
        public TipoTelefonoCertificazioneUnica TipoTelefono
        {
            get => _tipoTelefono;
            set => this.RaiseAndSetIfChanged(ref _tipoTelefono, value);
        }

        [YAXSerializableField]
        public string Telefono
        {
            get => _telefono;
            set => this.RaiseAndSetIfChanged(ref _telefono, value);
        }

        [YAXSerializableField]
        public string Email
        {
            get => _email;
            set => this.RaiseAndSetIfChanged(ref _email, value);
        }

        /// <summary>
        /// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no validator rule, so null or
        /// any length passes validation.
        /// </summary>
        [YAXSerializableField]
        public string Comune
        {
            get => _comune;
            set => this.RaiseAndSetIfChanged(ref _comune, value);
        }

        [YAXSerializableField]
        public string Provincia
        {
            get => _provincia;
            set => this.RaiseAndSetIfChanged(ref _provincia, value);
        }

        [YAXSerializableField]
        public string Cap
        {
            get => _cap;
            set => this.RaiseAndSetIfChanged(ref _cap, value);
        }

        [YAXSerializableField]
        public string Indirizzo
        {
            get => _indirizzo;
            set => this.RaiseAndSetIfChanged(ref _indirizzo, value);
        }

        [YAXSerializableField]
        public string CodiceAttivita
        {
            get => _codiceAttivita;
            set => this.RaiseAndSetIfChanged(ref _codiceAttivita, value);
        }
    }

    public partial class CU_2023_Sostituto
    {
        private string _codiceFiscale;
        private string _denominazione;
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        private string _comune;
        private string _provincia;
        private string _cap;
        private string _indirizzo;
        private string _codiceAttivita;
    }


    public class CU_2023_SostitutoValidator : AbstractValidator<CU_2023_Sostituto>
    {
        public CU_2023_SostitutoValidator()
        {
            // Both an 11-character and a 16-character code pass, and so does any length between
            // them, such as 13. An empty string fails. A null value is skipped by
            // FluentValidation's length check, so NotNull rejects a missing code.
            RuleFor(x => x.CodiceFiscale)
                .NotNull()
                .Length(11, 16);

            // Unlike CodiceFiscale, these three rules have no NotNull, so null passes and only
            // text over the cap fails, for example a 13-character Telefono against its limit of
            // 12.
            RuleFor(x => x.Denominazione)
                .Length(0, 60);

            RuleFor(x => x.Telefono)
                .Length(0, 12);

            RuleFor(x => x.Email)
                .Length(0, 100);
        }
    }
}
