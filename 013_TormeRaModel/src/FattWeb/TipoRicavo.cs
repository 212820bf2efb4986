/*
 * Defines the revenue-type lookup entity, which holds only a description, and a validator that
 * requires the description to be non-blank and at most 100 characters.
 */
using System;
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb
{
    [Validator(typeof(TipoRicavoValidator))]
    public class TipoRicavo : TrackedEntity<Guid>
    {

        private string _descrizione;

        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                string oldValue = _descrizione;
                SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
            }
        }
        public string GuidKey => Id.ToString();
    }

    #region validation
    public class TipoRicavoValidator : AbstractValidator<TipoRicavo>
    {
        public TipoRicavoValidator()
        {
            // Null or whitespace-only text fails NotEmpty; 101 characters fails Length(1, 100).
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
        }
    }
    #endregion
}
