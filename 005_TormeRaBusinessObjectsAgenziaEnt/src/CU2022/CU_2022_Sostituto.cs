/*
 * Holds CU_2022_Sostituto's fiscal code, name, telephone, email and location strings as properties
 * that notify on change and are marked for YAXLib serialization. The FluentValidation rules are
 * linked through the Validator attribute. CodiceFiscale is the only required value; the other
 * rules only cap lengths, and several properties have no rule at all.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2022
{
    public class CU_2022_SostitutoValidator : AbstractValidator<CU_2022_Sostituto>
    {
        public CU_2022_SostitutoValidator()
        {
            // NotNull with Length(11, 16) rejects null and empty as well as anything shorter than 11. It
            // accepts both the 11-character company form and the 16-character personal form, and
            // also lengths in between.
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // Without NotNull, Length(0, n) treats null and empty as valid, and only values longer
            // than n fail, for example a 61-character Denominazione or a 13-character Telefono.
            RuleFor(x => x.Denominazione).Length(0, 60);
            RuleFor(x => x.Telefono).Length(0, 12);
            RuleFor(x => x.Email).Length(0, 100);
        }
    }

    [Validator(typeof(CU_2022_SostitutoValidator))]
    public class CU_2022_Sostituto : BusinessObject
    {
        private string _codiceFiscale;
        private string _denominazione;
        /// <summary>
        /// As an enum field, _tipoTelefono starts at its enum's zero value, and no validator rule
        /// checks it.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        /// <summary>
        /// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no validation rules, so null
        /// or a string of any length passes.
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

        /// <summary>
        /// Kept as a string, so leading zeros survive serialization: "00100" would become 100 if
        /// stored as a number.
        /// </summary>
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
