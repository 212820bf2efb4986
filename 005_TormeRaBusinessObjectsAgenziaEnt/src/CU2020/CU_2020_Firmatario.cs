/*
 * Describes the signer as five string properties with change notification and YAXLib
 * serialization. The validator declared beside the class checks only their lengths and is linked
 * to the class through the Validator attribute.
 */
namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2020
{
    using FluentValidation;
    using FluentValidation.Attributes;

    using ReactiveUI;

    using YAXLib;

    public class CU_2020_FirmatarioValidator : AbstractValidator<CU_2020_Firmatario>
    {
        public CU_2020_FirmatarioValidator()
        {
            // Length(0, n) accepts an empty string, and FluentValidation's length check skips
            // null, so every field here is optional; only text that is too long fails, for example
            // a 17-character CodiceFiscale.
            RuleFor(x => x.CodiceFiscale)
                .Length(0, 16);
            RuleFor(x => x.CodiceCarica)
                .Length(0, 2);
            RuleFor(x => x.Cognome)
                .Length(0, 24);
            RuleFor(x => x.Nome)
                .Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta)
                .Length(0, 11);
        }
    }

    [Validator(typeof(CU_2020_FirmatarioValidator))]
    public class CU_2020_Firmatario : BusinessObject
    {
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;

        public CU_2020_Firmatario()
        {
            // A new signer starts with the code "13". At two characters it fits the 0 to 2 length
            // rule, and callers can overwrite it.
            CodiceCarica = "13";
        }

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get { return _codiceFiscale; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscale, value); }
        }

        [YAXSerializableField]
        public string CodiceCarica
        {
            get { return _codiceCarica; }
            set { this.RaiseAndSetIfChanged(ref _codiceCarica, value); }
        }

        [YAXSerializableField]
        public string CodiceFiscaleSocieta
        {
            get { return _codiceFiscaleSocieta; }
            set { this.RaiseAndSetIfChanged(ref _codiceFiscaleSocieta, value); }
        }

        [YAXSerializableField]
        public string Cognome
        {
            get { return _cognome; }
            set { this.RaiseAndSetIfChanged(ref _cognome, value); }
        }

        [YAXSerializableField]
        public string Nome
        {
            get { return _nome; }
            set { this.RaiseAndSetIfChanged(ref _nome, value); }
        }
    }
}
