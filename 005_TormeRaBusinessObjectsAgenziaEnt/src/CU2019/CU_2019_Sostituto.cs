/*
 * Holds the Sostituto data as reactive, YAXLib-serializable properties, each stored through
 * ReactiveUI's RaiseAndSetIfChanged, and binds CU_2019_SostitutoValidator to it through
 * FluentValidation's Validator attribute. In that validator, CodiceFiscale is the only required
 * field. Denominazione, Telefono and Email have only upper length bounds. TipoTelefono, the
 * address fields and CodiceAttivita have no rules at all.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2019
{
    /// <summary>
    /// Contiene la sezione anagrafica del sostituto.
    /// </summary>
    public class CU_2019_SostitutoValidator : AbstractValidator<CU_2019_Sostituto>
    {
        /// <summary>
        /// The rules run only when FluentValidation validates an instance, so assigning a value
        /// that is too long raises no error at the time of assignment.
        /// </summary>
        public CU_2019_SostitutoValidator()
        {
            // A null CodiceFiscale fails NotNull, because FluentValidation's Length skips null. An
            // empty string fails the minimum of 11.
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // Up to 60 characters. Null and empty both pass, so a missing Denominazione is not
            // reported.
            RuleFor(x => x.Denominazione).Length(0, 60);
            // Only the length is checked: a 13-character value fails, but any text of up to 12
            // characters passes, whatever characters it contains.
            RuleFor(x => x.Telefono).Length(0, 12);
            // Only the length is checked, not the shape of the text: 101 characters fail, and
            // anything shorter passes.
            RuleFor(x => x.Email).Length(0, 100);
        }
    }

    /// <summary>
    /// Changing a property raises a notification but does not revalidate, so an instance can hold a
    /// CodiceFiscale outside 11 to 16 characters until a validator is run.
    /// </summary>
    [Validator(typeof(CU_2019_SostitutoValidator))]
    public class CU_2019_Sostituto : BusinessObject
    {
        #region FIELDS

        private string _codiceFiscale;
        private string _denominazione;
        /// <summary>
        /// An enum field with no initializer starts at the value 0, so, unlike the string fields,
        /// TipoTelefono is never null.
        /// </summary>
        private TipoTelefonoCertificazioneUnica _tipoTelefono;
        private string _telefono;
        private string _email;
        /// <summary>
        /// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no validator rule, so null or
        /// text of any length passes.
        /// </summary>
        private string _comune;
        private string _provincia;
        private string _cap;
        private string _indirizzo;
        private string _codiceAttivita;

        #endregion FIELDS

        #region PROPERTIES

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceFiscale
        {
            get
            {
                return _codiceFiscale;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Denominazione
        {
            get
            {
                return _denominazione;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _denominazione, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public TipoTelefonoCertificazioneUnica TipoTelefono
        {
            get
            {
                return _tipoTelefono;
            }
            set
            {
                // Enum values compare by their number, so assigning the value already stored
                // raises no notification.
                this.RaiseAndSetIfChanged(ref _tipoTelefono, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Telefono
        {
            get
            {
                return _telefono;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _telefono, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _email, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Comune
        {
            get
            {
                return _comune;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _comune, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Provincia
        {
            get
            {
                return _provincia;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _provincia, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Cap
        {
            get
            {
                return _cap;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _cap, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string Indirizzo
        {
            get
            {
                return _indirizzo;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _indirizzo, value);
            }
        }

        [YAXLib.YAXSerializableFieldAttribute()]
        public string CodiceAttivita
        {
            get
            {
                return _codiceAttivita;
            }
            set
            {
                this.RaiseAndSetIfChanged(ref _codiceAttivita, value);
            }
        }

        #endregion PROPERTIES
    }
}
