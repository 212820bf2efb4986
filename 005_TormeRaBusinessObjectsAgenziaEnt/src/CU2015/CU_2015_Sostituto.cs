/*
 * Stores an identity, contact and address record as nine strings and one enum, each set through
 * ReactiveUI's RaiseAndSetIfChanged and marked for YAXLib serialization.
 * CU_2015_SostitutoValidator is the only check. It requires CodiceFiscale and caps the lengths of
 * three other strings. Comune, Provincia, Cap, Indirizzo, CodiceAttivita and TipoTelefono have no
 * rules.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2015
{
    public class CU_2015_SostitutoValidator : AbstractValidator<CU_2015_Sostituto>
    {
        public CU_2015_SostitutoValidator()
        {
            // Unlike the other records, this fiscal code has a minimum length of 11, so the
            // withholding agent must have one of 11 to 16 characters; NotNull rejects null, which
            // Length in FluentValidation skips.
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // Only CodiceFiscale carries NotNull. A null Denominazione therefore passes, while a
            // 61-character one fails.
            RuleFor(x => x.Denominazione).Length(0, 60);
            // Checked for length only, up to 12 characters. No rule compares it with TipoTelefono.
            RuleFor(x => x.Telefono).Length(0, 12);
            // A length cap of 100 characters, with no check on the address format.
            RuleFor(x => x.Email).Length(0, 100);
        }
    }

    [Validator(typeof(CU_2015_SostitutoValidator))]
    public class CU_2015_Sostituto : BusinessObject
    {
        #region private fields
        private string _codiceFiscale;
        private string _denominazione;
        /// <summary>
        /// An enum field starts at its zero value until TipoTelefono is assigned.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        private string _comune;
        private string _provincia;
        /// <summary>
        /// A string rather than a number, so leading zeros are kept exactly as entered; no length
        /// rule applies to it.
        /// </summary>
        private string _cap;
        private string _indirizzo;
        private string _codiceAttivita;
        #endregion

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => _codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
        }

        [YAXSerializableField]
        public string Denominazione
        {
            // A stored, settable value, unlike the Denominazione that CU_2015_Certificazione
            // computes from Cognome and Nome.
            get => _denominazione;
            set => this.RaiseAndSetIfChanged(ref _denominazione, value);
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
            get => _telefono;
            set => this.RaiseAndSetIfChanged(ref _telefono, value);
        }

        [YAXSerializableField]
        public string Email
        {
            get => _email;
            set => this.RaiseAndSetIfChanged(ref _email, value);
        }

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
}
