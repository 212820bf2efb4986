/*
 * Holds the signer's five text fields. A FluentValidation validator limits only their lengths,
 * YAXLib serializes each field, and the constructor presets the charge code.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2018
{
    public class CU_2018_FirmatarioValidator : AbstractValidator<CU_2018_Firmatario>
    {
        public CU_2018_FirmatarioValidator()
        {
            // FluentValidation's Length rule lets null through and an empty string meets the zero
            // minimum, so each field here is optional and only its maximum length is enforced; a
            // 17-character tax code, for instance, fails the first rule.
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
            
        }
    }

    [Validator(typeof (CU_2018_FirmatarioValidator))]
    public class CU_2018_Firmatario : BusinessObject
    {
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;

        public CU_2018_Firmatario()
        {
            // Assigned through the property, so a change notification already fires during
            // construction. The preset two-character value fits the 0 to 2 length rule.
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
