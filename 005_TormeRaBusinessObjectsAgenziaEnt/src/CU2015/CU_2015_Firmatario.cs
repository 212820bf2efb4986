/*
 * Holds five string fields for a signer record, each behind a setter that raises a ReactiveUI
 * notification only on a real change. CU_2015_FirmatarioValidator puts only upper bounds on their
 * lengths, so empty strings pass every rule. The constructor gives CodiceCarica a starting value.
 */
using FluentValidation;
using FluentValidation.Attributes;
using ReactiveUI;
using YAXLib;

namespace TormeRa.BusinessObjects.AgenziaEntrate.CU.CU2015
{
    public class CU_2015_FirmatarioValidator : AbstractValidator<CU_2015_Firmatario>
    {
        public CU_2015_FirmatarioValidator()
        {
            // With a minimum of 0 and null passing FluentValidation's length check, only over-long
            // text fails. For example, a 17-character CodiceFiscale breaks the 16 limit, while
            // null or "" passes.
            RuleFor(x => x.CodiceFiscale).Length(0, 16);
            RuleFor(x => x.CodiceCarica).Length(0, 2);
            RuleFor(x => x.Cognome).Length(0, 24);
            RuleFor(x => x.Nome).Length(0, 20);
            RuleFor(x => x.CodiceFiscaleSocieta).Length(0, 11);
        }
    }

    [Validator(typeof(CU_2015_FirmatarioValidator))]
    public class CU_2015_Firmatario : BusinessObject
    {
        #region private fields
        private string _codiceFiscale;
        private string _codiceCarica;
        private string _codiceFiscaleSocieta;
        private string _cognome;
        private string _nome;
        #endregion

        public CU_2015_Firmatario()
        {
            // Each new instance starts with this two-character code, which satisfies the Length(0,
            // 2) rule. Callers can overwrite it afterwards.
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
    }
}
