/*
 * Declares the FluentValidation rules for a supplier repayment plan, PianoRientroFornitore,
 * checked field by field when the entity is validated.
 */
namespace TormeRa.Model.Fatture.Dilazione
{
    #region Using Directives

    using TormeRa.Common;
    using TormeRa.Common.Attributes;
    using TormeRa.Model.Common;
    using DevExpress.Xpo;
    using FluentValidation;
    using FluentValidation.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Enums;
using Condomini;
using Anagrafiche;

    #endregion

    public class PianoRientroFornitoreValidator : AbstractValidator<PianoRientroFornitore>
    {
        #region Constructors

        public PianoRientroFornitoreValidator()
        {
            
            RuleFor(x => x.Condominio).NotNull().WithMessage(CommonErrors.NOTNULL);
            RuleFor(x => x.Fornitore).NotNull().WithMessage(CommonErrors.NOTNULL);
            // Dates earlier than SqlServerConstants.MinSqlDate are reported with the not-null
            // message, so a date below that floor counts as missing.
            RuleFor(x => x.DataRiferimento).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate).WithMessage(CommonErrors.NOTNULL);
            RuleFor(x => x.DataPrimaScadenza).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate).WithMessage(CommonErrors.NOTNULL);

            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 400).WithMessage(CommonErrors.Length(1, 400));
            
            // A plan needs at least one installment.
            RuleFor(x => x.NumeroScadenzePiano).GreaterThanOrEqualTo(1).WithMessage(CommonErrors.GreaterThanOrEqualTo(1));

            // The two interval rules cover each other. Months must be at least 1 when days are
            // zero or less, and days must be at least 1 when months are zero or less, so at least
            // one interval must be positive. Both positive passes; both zero fails both rules.
            RuleFor(x => x.IntervalloMesiScadenze).GreaterThanOrEqualTo(1).When(prf => prf.IntervalloGiorniScadenze <= 0).WithMessage(PianoRientroFornitoreValidationErrors.INTERVALLO);
            RuleFor(x => x.IntervalloGiorniScadenze).GreaterThanOrEqualTo(1).When(prf => prf.IntervalloMesiScadenze <= 0).WithMessage(PianoRientroFornitoreValidationErrors.INTERVALLO);

        }
        #endregion
    }
}
