/*
 * FluentValidation rules for StudioAmministratori: lengths and required values on its own fields,
 * then its addresses and its account, contact, referent and supplier-link collections, each
 * checked by a validator taken from ValidatorFactory.Current.
 */
using TormeRa.Common;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using FluentValidation;
using System;

namespace TormeRa.Model.Studi
{
    public class StudioAmministratoriValidator : AbstractValidator<StudioAmministratori>
    {
        public StudioAmministratoriValidator()
        {

            RuleFor(x => x.Codice).NotEmpty();
            RuleFor(x => x.Denominazione).Length(3, 250);
            RuleFor(x => x.Nazione).Length(0, 2);
            RuleFor(x => x.DenominazioneFiscale).Length(0, 250);
            // PartitaIva and CodiceFiscale guard each other: each length rule runs only while the
            // other field is null or empty, so with both filled neither length is checked.
            RuleFor(x => x.PartitaIva).Length(11, 11).When(y => String.IsNullOrEmpty(y.CodiceFiscale));
            RuleFor(x => x.CodiceFiscale).Length(11, 16).When(y => String.IsNullOrEmpty(y.PartitaIva));
            RuleFor(x => x.CodiceSia).Length(0, 5);
            RuleFor(x => x.CodiceCUC).Length(0, 8);
            RuleFor(x => x.RitenutaAcconto).GreaterThanOrEqualTo(0).LessThanOrEqualTo(100);
            RuleFor(x => x.MultidialogoUsername).Length(0, 100);
            RuleFor(x => x.MultidialogoPassword).Length(0, 100);
            // The tracking account is required only while WebGoogleTrackingAbilitato is true.
            RuleFor(x => x.WebGoogleTrackingAccount).NotEmpty().When(x => x.WebGoogleTrackingAbilitato);

            // Validate Indirizzo e ContoCorrente
            RuleFor(x => x.Indirizzo).SetValidator(ValidatorFactory.Current.GetValidator<Indirizzo>());
            // Validators are fetched from ValidatorFactory.Current while this constructor runs, so
            // the factory must be ready before the first StudioAmministratoriValidator is created.
            RuleFor(x => x.IndirizzoFiscale).SetValidator(ValidatorFactory.Current.GetValidator<Indirizzo>());
            // RuleForEach applies the fetched validator to each element of the collection
            // separately.
            RuleForEach(x => x.ContiCorrenti).SetValidator(ValidatorFactory.Current.GetValidator<ContoCorrenteStudio>());
            RuleForEach(x => x.Contatti).SetValidator(ValidatorFactory.Current.GetValidator<ContattoStudio>());
            RuleForEach(x => x.Referenti).SetValidator(ValidatorFactory.Current.GetValidator<ReferenteStudio>());
            RuleForEach(x => x.FornitoriAassociati).SetValidator(ValidatorFactory.Current.GetValidator<StudioAmministratoriFornitore>());

        }
    }
}
