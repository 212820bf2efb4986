/*
 * Validates a Condominio with FluentValidation: required fields, length bounds on text fields, a
 * check that the chosen administrator belongs to the chosen studio, and nested validation. For
 * addresses and for each element of the child collections it hands off to validators taken from
 * ValidatorFactory.Current. Those validators are fetched once, when the constructor runs, so the
 * factory must already be configured before a CondominioValidator is built.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Documenti;
using TormeRa.Model.Scadenzario.Interventi;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace TormeRa.Model.Condomini
{
    public class CondominioValidator : AbstractValidator<Condominio>
    {
        public CondominioValidator()
        {
            RuleFor(x => x.Codice).NotNull();

            // Length ignores a null value, so the NotNull rule above is what rejects a missing
            // Denominazione, while Length(1, 250) rejects an empty string.
            RuleFor(x => x.Denominazione).NotNull();
            RuleFor(x => x.Denominazione).Length(1, 250);

            // There is no NotNull here, so a null Dicitura passes, but an empty string fails the
            // minimum length of 1.
            RuleFor(x => x.Dicitura).Length(1, 50);

            // The length check runs only when a value is present, so null or "" passes; for
            // example, an 11-character or 16-character value passes and a 12-character one fails
            // only if it is above 16 or below 11.
            RuleFor(x => x.CodiceFiscale).Length(11, 16).When(x => !string.IsNullOrEmpty(x.CodiceFiscale));

            RuleFor(x => x.Studio).NotNull();

            // Must receives both the whole Condominio and the Amministratore. The When guard skips
            // the rule if Studio is null, which avoids dereferencing Studio; that case is reported
            // by the Studio NotNull rule instead.
            RuleFor(x => x.Amministratore).Must((c, a) => c.Studio.Amministratori.Contains(a)).
                WithMessage("L'amministratore non appartiene allo studio selezionato").
                When(c => c.Studio != null && c.Amministratore != null);

            RuleFor(x => x.SedePredefinitaAssemblea).Length(0, 800);

            RuleFor(x => x.IndirizzoFiscale).SetValidator(ValidatorFactory.Current.GetValidator<Indirizzo>());
            RuleFor(x => x.Indirizzo).SetValidator(ValidatorFactory.Current.GetValidator<Indirizzo>());

            // RuleForEach runs the element validator on each item in the collection, so one
            // invalid account fails the whole Condominio.
            RuleForEach(x => x.ContiCorrenti).SetValidator(ValidatorFactory.Current.GetValidator<ContoCorrenteCondominio>());

            RuleForEach(x => x.Corpi).SetValidator(ValidatorFactory.Current.GetValidator<Corpo>());
            RuleForEach(x => x.UnitaImmobiliari).SetValidator(ValidatorFactory.Current.GetValidator<UnitaImmobiliare>());

            RuleForEach(x => x.Consiglieri).SetValidator(ValidatorFactory.Current.GetValidator<ConsigliereCondominio>());

            RuleForEach(x => x.RegistroAmministratori).SetValidator(ValidatorFactory.Current.GetValidator<RegistroAmministratore>());

            RuleFor(x => x.CodiceCUC).Length(0, 8);
            RuleFor(x => x.CodiceSia).Length(0, 5);

            RuleForEach(x => x.RangesProgressivi).SetValidator(ValidatorFactory.Current.GetValidator<RangeProgressivi>());
            RuleFor(x => x.Nazione).Length(0, 2);

            RuleForEach(x => x.RangesProgressivi).SetValidator(ValidatorFactory.Current.GetValidator<RangeProgressivi>());

            RuleForEach(x => x.CodiciSottoservizioSondrio).SetValidator(ValidatorFactory.Current.GetValidator<CodiceSottoservizioSondrio>());
        }
    }
}
