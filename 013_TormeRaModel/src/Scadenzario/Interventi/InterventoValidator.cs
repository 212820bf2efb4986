/*
 * Validates an Intervento. DataInserimento must not precede SqlServerConstants.MinSqlDate,
 * DescirizioneRichiesta must be non-empty and within the configured length bounds, and Categoria
 * must be set.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Common;
using TormeRa.Model.Condomini;
using FluentValidation;
using FluentValidation.Attributes;
using YAXLib;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class InterventoValidator : AbstractValidator<Intervento>
    {
        public InterventoValidator()
        {
            RuleFor(x => x.DataInserimento).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            RuleFor(x => x.DescirizioneRichiesta).NotEmpty().Length(SqlServerConstants.MinCharacterLength, SqlServerConstants.MaxCharacterLimit);
            RuleFor(x => x.Categoria).NotNull();
        }
    }
}
