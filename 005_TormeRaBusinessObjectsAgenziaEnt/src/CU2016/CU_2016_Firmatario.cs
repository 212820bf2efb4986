/*
 * Holds the CU_2016_Firmatario fields as a change-notifying, YAXLib-serialized object and binds it
 * through the Validator attribute to a FluentValidation validator that only caps string lengths.
 */
using System.Linq.Expressions;
using FluentValidation.Attributes;
using FluentValidation;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2016
{
    public class CU_2016_FirmatarioValidator : AbstractValidator<CU_2016_Firmatario>
    {
        public CU_2016_FirmatarioValidator()
        {
            // Length(0, n) skips null and accepts an empty string, so every field here is
            // optional; only values over the limit fail, for example a 17-character CodiceFiscale
            // or a 3-character CodiceCarica.
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
        }
    }

    [Validator(typeof(CU_2016_FirmatarioValidator))]
    public class CU_2016_Firmatario : BusinessObject
    {
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;

        public CU_2016_Firmatario()
        {
            // The default "13" is two characters, within the 0 to 2 limit on CodiceCarica, and it
            // goes through the setter like any later value; callers overwrite it when another code
            // applies.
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
