/*
 * Defines the reminder-type lookup entity used by SollecitoPagamentiAttivi.TipoSollecito, which
 * holds only a description, with a validator requiring it to be non-blank and at most 100
 * characters.
 */
using System;
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb
{
    [Validator(typeof(TipoSollecitoValidator))]
    public class TipoSollecito : TrackedEntity<Guid>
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
    #region Validation
    public class TipoSollecitoValidator : AbstractValidator<TipoSollecito>
    {
        public TipoSollecitoValidator()
        {
            // Null or whitespace-only text fails NotEmpty; 101 characters fails Length(1, 100).
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
        }
    }
    #endregion
}
