/*
 * Defines two lookup entities, cost types and activity types, each holding only a description,
 * plus a FluentValidation validator for each that requires the description. Neither entity has a
 * Persistent attribute, so XPO names their tables after the classes. Neither declares a
 * constructor, so only the implicit parameterless one exists.
 */
using System;
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb
{
    [Validator(typeof(TipoCostoValidator))]
    public class TipoCosto : TrackedEntity<Guid>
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

    /// <summary>
    /// Uses TipologiaAttivitaValidator, whose type argument is TipologiaAttivita.
    /// </summary>
    [Validator(typeof(TipologiaAttivitaValidator))]
    public class TipologiaAttivita : TrackedEntity<Guid>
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
    //Validation

    public class TipoCostoValidator : AbstractValidator<TipoCosto>
    {
        public TipoCostoValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only text such as "   "; Length(1, 100)
            // then rejects anything longer, so a 101-character description fails and a
            // 100-character one passes.
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
        }
    }

    /// <summary>
    /// Typed on TipologiaAttivita and referenced by its Validator attribute.
    /// </summary>
    public class TipologiaAttivitaValidator : AbstractValidator<TipologiaAttivita>
    {
        public TipologiaAttivitaValidator()
        {
            RuleFor(x => x.Descrizione).NotEmpty().Length(1, 100);
        }
    }

}
