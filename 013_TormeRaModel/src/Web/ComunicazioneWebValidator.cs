/*
 * FluentValidation rules for a web communication: publication date not before the SQL Server
 * minimum, expiry and highlight dates after publication, and a title of 1 to 800 characters plus a
 * message.
 */
using System.Linq;
using FluentValidation;

namespace TormeRa.Model.Web
{
    public class ComunicazioneWebValidator : AbstractValidator<ComunicazioneWeb>
    {
        public ComunicazioneWebValidator()
        {
            RuleFor(x => x.DataPubblicazione).GreaterThanOrEqualTo(SqlServerConstants.MinSqlDate);
            RuleFor(x => x.DataScadenza).GreaterThan(x => x.DataPubblicazione);
            RuleFor(x => x.EvidenziaFinoAl).GreaterThan(x => x.DataPubblicazione);
            RuleFor(x => x.Titolo).NotEmpty().Length(1, 800);
            RuleFor(x => x.Messaggio).NotEmpty();

            // In Condomini mode no Studi may be listed and at least one condominium is required.
            RuleFor(x => x.Studi)
                .Must(x => x.Count == 0).When(x => x.Pubblicazione == PubblicazioneComunicazione.Condomini)
                      .WithMessage("In modalita CONDOMINI non è possibile indicare STUDI");
            // In Studi mode no Condomini may be listed; other publication modes have no audience
            // rules here.
            RuleFor(x => x.Condomini)
                .Must(x => x.Count == 0).When(x => x.Pubblicazione == PubblicazioneComunicazione.Studi)
                .WithMessage("In modalita STUDI non è possibile indicare CONDOMINI");
            RuleFor(x => x.Condomini)
                .Must(x => x.Any()).When(x => x.Pubblicazione == PubblicazioneComunicazione.Condomini)
                .WithMessage("Indicare almeno un condominio per la comunicazione");
        }
    }
}
