/*
 * Stores a set of strings and one enum value as a ReactiveUI-observable, YAXLib-serializable
 * object, and each setter raises change notification only on a real change. A FluentValidation
 * validator in the same file makes CodiceFiscale the only required value and caps three other
 * strings. The remaining values have no rule.
 */
using TormeRa.Core;
using FluentValidation;
using FluentValidation.Attributes;
using YAXLib;
using ReactiveUI;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2017
{
    [ValidatorAttribute(typeof(CU_2017_SostitutoValidator))]
    public class CU_2017_Sostituto : BusinessObject
    {
        string _codiceFiscale;
        [YAXSerializableField]
        public string CodiceFiscale
        {
            // 40
            get { return this._codiceFiscale; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceFiscale, value);
            }
        }
        string _denominazione;
        [YAXSerializableField]
        public string Denominazione
        {
            // 41
            get { return this._denominazione; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._denominazione, value);
            }
        }
        /// <summary>
        /// TipoTelefono is a non-nullable enum, so a new instance holds the value 0 of that enum
        /// rather than an empty state.
        /// </summary>
        TipoTelefonoCertificazioneUnica _tipoTelefono;
        [YAXSerializableField]
        public TipoTelefonoCertificazioneUnica TipoTelefono
        {
            // 42
            get { return this._tipoTelefono; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._tipoTelefono, value);
            }
        }
        string _telefono;
        [YAXSerializableField]
        public string Telefono
        {
            // 43
            get { return this._telefono; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._telefono, value);
            }
        }
        string _email;
        [YAXSerializableField]
        public string Email
        {
            // 44
            get { return this._email; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._email, value);
            }
        }
        /// <summary>
        /// Comune, Provincia, Cap, Indirizzo and CodiceAttivita have no validation rule, so any
        /// length or content, null included, passes.
        /// </summary>
        string _comune;
        [YAXSerializableField]
        public string Comune
        {
            // 45
            get { return this._comune; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._comune, value);
            }
        }

        string _provincia;
        [YAXSerializableField]
        public string Provincia
        {
            // 46
            get { return this._provincia; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._provincia, value);
            }
        }
        string _cap;
        [YAXSerializableField]
        public string Cap
        {
            // 47
            get { return this._cap; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._cap, value);
            }
        }
        string _indirizzo;
        [YAXSerializableField]
        public string Indirizzo
        {
            // 48
            get { return this._indirizzo; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._indirizzo, value);
            }
        }
        string _codiceAttivita;
        [YAXSerializableField]
        public string CodiceAttivita
        {
            // 49
            get { return this._codiceAttivita; }
            set
            {
                this.RaiseAndSetIfChanged(ref this._codiceAttivita, value);
            }
        }



    }

    public class CU_2017_SostitutoValidator : AbstractValidator<CU_2017_Sostituto>
    {
        /// <summary>
        /// The rules run independently of each other, so one object can report several failures at
        /// once, such as a null CodiceFiscale together with an over-long Email.
        /// </summary>
        public CU_2017_SostitutoValidator()
        {
            // An empty string fails the 11 to 16 range. FluentValidation's Length skips null, so
            // NotNull rejects a null code.
            RuleFor(x => x.CodiceFiscale).NotNull().Length(11, 16);
            // These rules are upper bounds only. A 61-character Denominazione fails, 60 passes,
            // and empty or null passes, and the same holds for Telefono up to 12 and Email up to
            // 100. Email's format is not checked.
            RuleFor(x => x.Denominazione).Length(0, 60);
            RuleFor(x => x.Telefono).Length(0, 12);
            RuleFor(x => x.Email).Length(0, 100);
        }
    }
}
