/*
 * Persists, in table CHA_EstrattoConto, a record whose only data field is a description. The
 * validator requires a non-blank description of 1 to 100 characters, which matches the Size(100)
 * column. ScriviDescrizione renders the description through GetDescrizione, passing a comma
 * separator.
 */
#region

using System;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;

#endregion

namespace TormeRa.Model.FattWeb
{
    public class EstrattoContoValidator : AbstractValidator<EstrattoConto>
    {
        public EstrattoContoValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only strings, so in practice Length(1,
            // 100) enforces only the upper bound.
            RuleFor(x => x.Descrizione)
                .NotEmpty()
                .Length(1, 100);
        }
    }

    [Validator(typeof(EstrattoContoValidator))]
    [Persistent("CHA_EstrattoConto")]
    public class EstrattoConto : TrackedEntity<Guid>
    {

        private string _descrizione;
        [Size(100), DisplayName("Descrizione")]
        public string Descrizione { get => _descrizione; set => SetPropertyValue("Descrizione", ref _descrizione, value); }

        public string GuidKey => Id.ToString();
        
        public string ScriviDescrizione => GetDescrizione(", ");
        

        /// <summary>
        /// The description is the only part, so the separatore argument has nothing to separate.
        /// </summary>
        public string GetDescrizione(string separatore)
        {
            // A blank or null description leaves the template empty, so FormatWith receives an
            // empty string.
            var format = string.Empty;
            // A non-blank description is shown once, e.g. "Conto" stays "Conto".
            if (!string.IsNullOrWhiteSpace(Descrizione)) format += "{Descrizione}";
            return format.FormatWith(this);
        }


        public EstrattoConto()
        { }
        public EstrattoConto(Session session)
            : base(session)
        { }
    }
}
