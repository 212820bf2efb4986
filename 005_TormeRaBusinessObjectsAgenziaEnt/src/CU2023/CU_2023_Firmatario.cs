/*
 * Represents a CU 2023 signer: five string fields and a CasiParticolari flag, each kept in a
 * private field and set through RaiseAndSetIfChanged so PropertyChanged fires only on a real
 * change. The Validator attribute ties the class to CU_2023_FirmatarioValidator at the end of the
 * file, which only caps string lengths.
 */
using TormeRa.Common.Extensions;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Results;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2023
{
    [Validator(typeof(CU_2023_FirmatarioValidator))]
    public partial class CU_2023_Firmatario : BusinessObject
    {
        public CU_2023_Firmatario()
        {
            // A new signer starts with CodiceCarica "13"; callers can overwrite it, and the
            // two-character value fits the validator's 0 to 2 length rule.
            CodiceCarica = "13";
        }

        [YAXSerializableField]
        public string CodiceFiscale
        {
            get => _codiceFiscale;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscale, value);
        }

        [YAXSerializableField]
        public string CodiceCarica
        {
            get => _codiceCarica;
            set => this.RaiseAndSetIfChanged(ref _codiceCarica, value);
        }

        [YAXSerializableField]
        public string CodiceFiscaleSocieta
        {
            get => _codiceFiscaleSocieta;
            set => this.RaiseAndSetIfChanged(ref _codiceFiscaleSocieta, value);
        }

        [YAXSerializableField]
        public string Cognome
        {
            get => _cognome;
            set => this.RaiseAndSetIfChanged(ref _cognome, value);
        }

        [YAXSerializableField]
        public string Nome
        {
            get => _nome;
            set => this.RaiseAndSetIfChanged(ref _nome, value);
        }

        [YAXSerializableField]
        public bool CasiParticolari
        {
            get => _casiParticolari;
            set => this.RaiseAndSetIfChanged(ref _casiParticolari, value);
        }
    }

    public partial class CU_2023_Firmatario
    {
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;
        private bool _casiParticolari;
    }

    public class CU_2023_FirmatarioValidator : AbstractValidator<CU_2023_Firmatario>
    {
        public CU_2023_FirmatarioValidator()
        {
            // Each Length(0, n) rule accepts null and empty strings and fails only past n
            // characters, for example a 17-character CodiceFiscale; CasiParticolari has no rule at
            // all.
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
}
