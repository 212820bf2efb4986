/*
 * Checks a Subentro with FluentValidation before it is accepted. Plain rules require a Gestione
 * and keep DataSubentro within its Inizio–Fine range. Three custom rules then call static helpers
 * that inspect the Intestatari collection: outgoing positions, incoming positions, and the totals
 * of every share. Each helper gathers all its messages into one multi-line string and returns a
 * single ValidationFailure, or null when nothing is wrong. As a result, each check adds at most
 * one failure, keyed to "Uscite", "Ingressi" or "Intestatari".
 */
using TormeRa.Model.Gestioni.Intestatari;
using FluentValidation;
using FluentValidation.Results;
using System;
using System.Linq;
using System.Text;

namespace TormeRa.Model.Gestioni.Subentri
{
    public class SubentroValidator : AbstractValidator<Subentro>
    {
        public SubentroValidator()
        {
            RuleFor(x => x.Gestione).NotNull();

            // The When guard skips both date comparisons when Gestione is null, so a missing
            // Gestione is reported only by the NotNull rule and not by an exception here.
            RuleFor(x => x.DataSubentro).GreaterThanOrEqualTo(x => x.Gestione.Inizio).When(x => x.Gestione != null);
            RuleFor(x => x.DataSubentro).LessThanOrEqualTo(x => x.Gestione.Fine).When(x => x.Gestione != null);

            // Custom is used so that the helper's combined message is added as one failure under
            // the helper's own property name, not under the whole object.
            RuleFor(x => x).Custom((item, context) =>
            {
                var i = ConvalidaUscite(item);
                if (i != null)
                    context.AddFailure(i.PropertyName, i.ErrorMessage);
            });

            RuleFor(x => x).Custom((item, context) =>
            {
                var i = ConvalidaIngressi(item);
                if (i != null)
                    context.AddFailure(i.PropertyName, i.ErrorMessage);
            });

            RuleFor(x => x).Custom((item, context) =>
            {
                var i = ConvalidaPercentuali(item);
                if (i != null)
                    context.AddFailure(i.PropertyName, i.ErrorMessage);
            });
        }



        /// <summary>
        /// Outgoing positions (Tipo Uscita) may keep or give up shares but never gain them. An
        /// empty set of outgoing positions is itself an error, and then the loop adds nothing more.
        /// </summary>
        private static ValidationFailure ConvalidaUscite(Subentro item)
        {
            var sb = new StringBuilder();
            bool errato = false;

            if (item.Intestatari.Count(x => x.Tipo == TipoIntestatarioSubentro.Uscita) == 0)
            {
                sb.AppendLine($"Deve essere indicata almeno una posizione in uscita");
                errato = true;
            }

            foreach (var i in item.Intestatari.Where(x => x.Tipo == TipoIntestatarioSubentro.Uscita))
            {
                // The four rights are checked one by one, so a single intestatario can add up to
                // four lines. For example, ConduzioneOriginale 50 and ConduzioneSubentro 60 fails,
                // while 50 and 30 passes.
                if (i.ConduzioneOriginale < i.ConduzioneSubentro)
                {
                    // The 0.00 format rounds to two decimals for display only, so 33.333 appears
                    // as 33.33% while the comparison uses the unrounded values.
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - CONDUZIONE: valore originale ({i.ConduzioneOriginale:0.00}%) non può essere inferiore a valore subentro ({i.ConduzioneSubentro:0.00}%)");
                    errato = true;
                }
                if (i.ProprietaOriginale < i.ProprietaSubentro)
                {
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - PROPRIETA': valore originale ({i.ProprietaOriginale:0.00}%) non può essere inferiore a valore subentro ({i.ProprietaSubentro:0.00}%)");
                    errato = true;
                }
                if (i.UsufruttoOriginale < i.UsufruttoSubentro)
                {
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - USUFRUTTO: valore originale ({i.UsufruttoOriginale:0.00}%) non può essere inferiore a valore subentro ({i.UsufruttoSubentro:0.00}%)");
                    errato = true;
                }
                if (i.NudaProprietaOriginale < i.NudaProprietaSubentro)
                {
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - NUDA PROPRIETA': valore originale ({i.NudaProprietaOriginale:0.00}%) non può essere inferiore a valore subentro ({i.NudaProprietaSubentro:0.00}%)");
                    errato = true;
                }
            }

            // AppendLine ends every message with a newline, so the returned text lists one problem
            // per line.
            if (errato)
                return new ValidationFailure("Uscite", sb.ToString());

            return null;
        }

        /// <summary>
        /// Mirrors ConvalidaUscite for incoming positions. Both Ingresso and NuovoIngresso count as
        /// incoming, and each of their shares may only stay the same or grow.
        /// </summary>
        private static ValidationFailure ConvalidaIngressi(Subentro item)
        {
            var sb = new StringBuilder();
            bool errato = false;

            // Rejects a subentro with no incoming position of either type.
            if (item.Intestatari.Count(x => x.Tipo == TipoIntestatarioSubentro.Ingresso || x.Tipo == TipoIntestatarioSubentro.NuovoIngresso) == 0)
            {
                sb.AppendLine($"Deve essere indicata almeno una posizione in ingresso");
                errato = true;
            }

            foreach (var i in item.Intestatari.Where(x => x.Tipo == TipoIntestatarioSubentro.Ingresso || x.Tipo == TipoIntestatarioSubentro.NuovoIngresso))
            {
                // Here the comparison is reversed from the outgoing check: an original value above
                // the subentro value fails. For example, 40 before and 25 after is rejected.
                if (i.ConduzioneOriginale > i.ConduzioneSubentro)
                {
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - CONDUZIONE: valore originale ({i.ConduzioneOriginale:0.00}%) non può essere superiore a valore subentro ({i.ConduzioneSubentro:0.00}%)");
                    errato = true;
                }
                if (i.ProprietaOriginale > i.ProprietaSubentro)
                {
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - PROPRIETA': valore originale ({i.ProprietaOriginale:0.00}%) non può essere superiore a valore subentro ({i.ProprietaSubentro:0.00}%)");
                    errato = true;
                }
                if (i.UsufruttoOriginale > i.UsufruttoSubentro)
                {
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - USUFRUTTO: valore originale ({i.UsufruttoOriginale:0.00}%) non può essere superiore a valore subentro ({i.UsufruttoSubentro:0.00}%)");
                    errato = true;
                }
                if (i.NudaProprietaOriginale > i.NudaProprietaSubentro)
                {
                    sb.AppendLine($"{i.Intestatario.Soggetto.Denominazione} - NUDA PROPRIETA': valore originale ({i.NudaProprietaOriginale:0.00}%) non può essere superiore a valore subentro ({i.NudaProprietaSubentro:0.00}%)");
                    errato = true;
                }
            }

            if (errato)
                return new ValidationFailure("Ingressi", sb.ToString());

            return null;
        }

        /// <summary>
        /// Totals are taken over every intestatario, whatever its Tipo, so the checks apply to the
        /// distribution as a whole and not to each person.
        /// </summary>
        private static ValidationFailure ConvalidaPercentuali(Subentro item)
        {
            var conduzioneOr = item.Intestatari.Sum(x => x.ConduzioneOriginale);
            var proprietaOr = item.Intestatari.Sum(x => x.ProprietaOriginale);
            var usufruttoOr = item.Intestatari.Sum(x => x.UsufruttoOriginale);
            var nudaproprietaOr = item.Intestatari.Sum(x => x.NudaProprietaOriginale);

            var conduzioneSub = item.Intestatari.Sum(x => x.ConduzioneSubentro);
            var proprietaSub = item.Intestatari.Sum(x => x.ProprietaSubentro);
            var usufruttoSub = item.Intestatari.Sum(x => x.UsufruttoSubentro);
            var nudaproprietaSub = item.Intestatari.Sum(x => x.NudaProprietaSubentro);


            var sb = new StringBuilder();
            bool errato = false;

            // Conduzione and usufruttto are treated as one pool that must be fully redistributed.
            // For example, 100 conduzione before and 60 conduzione plus 30 usufrutto after gives
            // 90, which differs from 100 and fails. The comparison is exact, with no tolerance.
            if (conduzioneSub + usufruttoSub != conduzioneOr + usufruttoOr)
            {
                sb.AppendLine($"Percentuale conduzione/usufrutto non interamente ripartita");
                errato = true;
            }
            // The same rule applies to the pool of proprietà plus nuda proprietà.
            if (proprietaSub+nudaproprietaSub != proprietaOr + nudaproprietaOr)
            {
                sb.AppendLine($"Percentuale proprietà/nuda proprietà non interamente ripartita");
                errato=true;
            }
            // Looks at totals after the subentro: conduzione and usufrutto cannot both be above
            // zero anywhere in the set.
            if (conduzioneSub > 0 && usufruttoSub > 0)
            {
                sb.AppendLine($"Non è consnetito indicare percentuali di conduzione e usufrutto contemporaneamente");
                errato = true;
            }
            if (proprietaSub > 0 && nudaproprietaSub > 0)
            {
                sb.AppendLine($"Non è consnetito indicare percentuali di proprietà e nuda proprietà contemporaneamente");
                errato = true;
            }
            // Together with the two checks above, this leaves only conduzione with proprietà, or
            // usufrutto with nuda proprietà, as allowed combinations in the subentro values.
            if ((conduzioneSub > 0 && nudaproprietaSub > 0) 
                || (proprietaSub>0&&usufruttoSub>0))
            {
                sb.AppendLine($"Non è consnetito indicare percentuali miste nel subentro (es. conduzione/nuda proprità, usufrutto/proprietà)");
                errato = true;
            }

            if (errato)
                return new ValidationFailure("Intestatari", sb.ToString());

            return null;
        }
    }
}
