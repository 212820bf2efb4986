/*
 * Models the withholding agent's identification, contact and address data as a reactive,
 * YAXLib-serializable object validated by CU_2021_SostitutoValidator through the Validator
 * attribute. Each property setter stores its value through RaiseAndSetIfChanged, which raises a
 * change notification only when the value differs.
 */
using FluentValidation.Attributes;
using YAXLib;
using DevExpress.Data.Filtering;
using FluentValidation;
using System.Xml.Serialization;
using TormeRa.Core;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2021
{
    /// <summary>
    /// CodiceFiscale is the only field with a required minimum length: between 11 and 16
    /// characters. Null fails NotNull, as the Length rule skips it, and an empty string fails
    /// Length, unlike the other limits, which start at zero.
    /// </summary>
    public class CU_2021_SostitutoValidator : AbstractValidator<CU_2021_Sostituto>
    {
        public CU_2021_SostitutoValidator()
        {
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // These limits start at 0, so a null or empty Denominazione, Telefono or Email passes;
            // for example, a 13-character Telefono fails while a 12-character one passes.
            RuleFor(x => x.Denominazione).Length(0, 60);
            RuleFor(x => x.Telefono).Length(0, 12);
            RuleFor(x => x.Email).Length(0, 100);
        }
    }

    /// <summary>
    /// Comune, Provincia, Cap, Indirizzo, CodiceAttivita and TipoTelefono have no rule in the
    /// validator, so any value, including null strings, passes validation.
    /// </summary>
    [Validator(typeof(CU_2021_SostitutoValidator))]
    public class CU_2021_Sostituto : BusinessObject
    {
        private string _codiceFiscale;
        private string _denominazione;
        /// <summary>
        /// As an enum field with no initializer, TipoTelefono starts at the enum's zero value,
        /// whether or not that value is a named member.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        private string _comune;
        private string _provincia;
        private string _cap;
        private string _indirizzo;
        private string _codiceAttivita;

        [YAXSerializableField]
        public string CodiceFiscale { get => _codiceFiscale; set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }

        [YAXSerializableField]
        public string Denominazione { get => _denominazione; set => this.RaiseAndSetIfChanged(ref _denominazione, value); }

        [YAXSerializableField]
        public TipoTelefonoCertificazioneUnica TipoTelefono { get => _tipoTelefono; set => this.RaiseAndSetIfChanged(ref _tipoTelefono, value); }

        /// <summary>
        /// Telefono is stored as a string, so leading zeros and separators are kept as typed, and
        /// only its length, at most 12, is checked.
        /// </summary>
        [YAXSerializableField]
        public string Telefono { get => _telefono; set => this.RaiseAndSetIfChanged(ref _telefono, value); }

        [YAXSerializableField]
        public string Email { get => _email; set => this.RaiseAndSetIfChanged(ref _email, value); }
        
        [YAXSerializableField]
        public string Comune { get => _comune; set => this.RaiseAndSetIfChanged(ref _comune, value); }

        [YAXSerializableField]
        public string Provincia { get => _provincia; set => this.RaiseAndSetIfChanged(ref _provincia, value); }

        [YAXSerializableField]
        public string Cap { get => _cap; set => this.RaiseAndSetIfChanged(ref _cap, value); }

        [YAXSerializableField]
        public string Indirizzo { get => _indirizzo; set => this.RaiseAndSetIfChanged(ref _indirizzo, value); }

        [YAXSerializableField]
        public string CodiceAttivita { get => _codiceAttivita; set => this.RaiseAndSetIfChanged(ref _codiceAttivita, value); }
    }
}
