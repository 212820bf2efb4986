/*
 * Holds the CU_2016_Sostituto fields as a change-notifying, YAXLib-serialized object, with every
 * setter going through RaiseAndSetIfChanged, and binds it through the Validator attribute to
 * CU_2016_SostitutoValidator. CodiceFiscale is the only required value; Denominazione, Telefono
 * and Email are capped in length but may be null, and the address fields, TipoTelefono and
 * CodiceAttivita have no rule at all.
 */
using System.Linq.Expressions;
using FluentValidation.Attributes;
using FluentValidation;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016
{
    /// <summary>
    /// The tax code must be 11 to 16 characters, which fits both the 11-digit and the 16-character
    /// forms. Length skips null, so NotNull rejects a missing code.
    /// </summary>
    public class CU_2016_SostitutoValidator : AbstractValidator<CU_2016_Sostituto>
    {
        public CU_2016_SostitutoValidator()
        {
            // An empty string is not null, so it passes NotNull and then fails Length because 0 is
            // below 11; a 16-character value passes and a 17-character one fails.
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // Length(0, n) skips null, so these three fields are optional; for example, a
            // 13-character Telefono fails while a missing one passes.
            RuleFor(x => x.Denominazione).Length(0, 60);
            RuleFor(x => x.Telefono).Length(0, 12);
            RuleFor(x => x.Email).Length(0, 100);
        }
    }

    [Validator(typeof(CU_2016_SostitutoValidator))]
    public class CU_2016_Sostituto : BusinessObject
    {
        private string _codiceFiscale;
        private string _denominazione;
        /// <summary>
        /// Starts at the enum's zero value, because no constructor assigns it.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        /// <summary>
        /// The validator has no rule for _comune through _codiceAttivita, so values of any length
        /// pass validation.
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
