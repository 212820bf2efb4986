/*
 * Validates a whole ModelloF24. It first checks the Condominio and ContoCorrente references, then
 * runs four custom rules over the model's row collections. Each rule calls a static helper that
 * returns the first problem it finds as a ValidationFailure, or null if there is none. That
 * failure is copied into the context, so each rule adds at most one message. The rules do not
 * depend on each other, so one model can collect several failures at once.
 */
using TormeRa.Common.Extensions;
using TormeRa.Model.Condomini;
using FluentValidation;
using System;
using System.Linq;

namespace TormeRa.Model.Pagamenti.F24
{
    public class ModelloF24Validator : AbstractValidator<ModelloF24>
    {
        public ModelloF24Validator()
        {
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.ContoCorrente).NotNull();
            // The first argument of AddFailure is a display label here, not a member path, so the
            // failure is not tied to a real property.
            RuleFor(x => x).Custom((item, context) =>
            {
                var failureMessage = ConvalidaRigheIci(item);
                if (failureMessage != null)
                {
                    context.AddFailure(failureMessage.PropertyName, failureMessage.ErrorMessage);
                }
            });
            RuleFor(x => x).Custom((item, context) =>
            {
                var failureMessage = ConvalidaRigheAltriEnti(item);
                if (failureMessage != null)
                {
                    context.AddFailure(failureMessage.PropertyName, failureMessage.ErrorMessage);
                }
            });
            RuleFor(x => x).Custom((item, context) =>
            {
                var failureMessage = ConvalidaVersamentiEccesso(item);
                if (failureMessage != null)
                {
                    context.AddFailure(failureMessage.PropertyName, failureMessage.ErrorMessage);
                }
            });
            RuleFor(x => x).Custom((item, context) =>
            {
                var failureMessage = ConvalidaNumeroRighe(item);
                if (failureMessage != null)
                {
                    context.AddFailure(failureMessage.PropertyName, failureMessage.ErrorMessage);
                }
            });
        }

        private static FluentValidation.Results.ValidationFailure ConvalidaNumeroRighe(ModelloF24 item)
        {
            // Only the number of distinct CodiceTributo/AnnoRiferimento/Rateazione combinations
            // matters. For example, ten rows that share six combinations pass, while seven
            // combinations fail.
            var gruppi = item.RigheErario
                .GroupBy(r => new { r.CodiceTributo, r.AnnoRiferimento, r.Rateazione })
                .Select(rG => new
                {
                    rG.Key,
                    R0 = rG.Sum(x => x.ImportoDebito),
                    R1 = rG.Sum(x => x.ImportoCredito)
                })
                .ToList();
            if (gruppi.Count > 6)
            {
                return new FluentValidation.Results.ValidationFailure("Numero righe", "Possono essere indicate al massimo 6 combinazioni di Codice Tributo, Anno di Riferimento e Rateazione");
            }
            return null;
        }

        private static FluentValidation.Results.ValidationFailure ConvalidaVersamentiEccesso(ModelloF24 item)
        {
            // The two checks run in order, so a row that breaks both rules reports only the
            // invoice-reference message.
            if (item.RigheErario.Count(x => x.VersamentoInEccesso && x.ScadenzaFattura != null) != 0)
            {
                return new FluentValidation.Results.ValidationFailure("Versamenti in Eccesso", "Rimuovere riferimento fattura da versamenti in eccesso");
            }
            if (item.RigheErario.Count(x => x.VersamentoInEccesso && string.IsNullOrWhiteSpace(x.CodiceTributo)) != 0)
            {
                return new FluentValidation.Results.ValidationFailure("Versamenti in Eccesso", "Indicare il codice tributo per le righe di versamento in eccesso");
            }
            return null;
        }

        private static FluentValidation.Results.ValidationFailure ConvalidaRigheIci(ModelloF24 item)
        {
            if (item.RigheIci.Count == 0)
            {
                return null;
            }
            // Any non-zero DetrazioneIci counts, negative values included. Two such rows fail, and
            // one or none passes.
            if (item.RigheIci.Count(x => x.DetrazioneIci != 0) > 1)
            {
                return new FluentValidation.Results.ValidationFailure("Riche Ici", "E' possibile indicare la detrazione ici solo su una riga.");
            }
            return null;
        }

        private static FluentValidation.Results.ValidationFailure ConvalidaRigheAltriEnti(ModelloF24 item)
        {
            if (item.RigheAltriEnti.Count == 0)
            {
                return null;
            }
            // CodiceSede is compared with default equality, so rows with two differing codes fail
            // whatever their other fields hold.
            var codiciAzienda = item.RigheAltriEnti.Select(x => x.CodiceSede).Distinct().ToList();
            if (codiciAzienda.Count > 1)
            {
                return new FluentValidation.Results.ValidationFailure("Riche Altri Enti", "Il codice sede deve essere lo stesso per tutte le righe altri enti");
            }
            return null;
        }
    }
}
