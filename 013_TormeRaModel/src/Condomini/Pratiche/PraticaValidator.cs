/*
 * Validates a Pratica. DataPratica must differ from its default value and must not fall before the
 * earliest SQL Server date. Linked instalments are allowed only for Decreto and MessaInMora cases.
 */
namespace TormeRa.Model.Condomini.Pratiche
{
    using TormeRa.Common;
    using FluentValidation;

    public class PraticaValidator : AbstractValidator<Pratica>
    {
        public PraticaValidator()
        {
            RuleFor(x => x.DataPratica).NotEmpty()
                .GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);

            RuleFor(x => x.RateCollegate)
                .Must(x => x.Count == 0)
                .When(x => x.TipoPratica != TipoPratica.Decreto && x.TipoPratica != TipoPratica.MessaInMora)
                .WithMessage("Solo pratiche di tipo decreto e messa in mora consento di avere rate collegate");

        }
    }
}
