/*
 * Persistent text entry of up to 800 characters attached to a StudioAmministratori, with a
 * validator that declares no rules, wired through the Validator attribute, so every instance
 * passes validation.
 */
using TormeRa.Common;
using TormeRa.Common.Validation;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;

namespace TormeRa.Model.Studi
{
    public class StudioAmministratoriSedeAssembleaValidator : AbstractValidator<StudioAmministratoriSedeAssemblea>
    {
        public StudioAmministratoriSedeAssembleaValidator()
        {
        }
    }

    [Validator(typeof(StudioAmministratoriSedeAssembleaValidator))]
    public class StudioAmministratoriSedeAssemblea : ConvertedEntity<Guid>
    {

        private StudioAmministratori _studio;
        private string _descrizione;

        public StudioAmministratoriSedeAssemblea() : base()
        {

        }

        public StudioAmministratoriSedeAssemblea(Session session) : base(session)
        {
        }

        /// <summary>
        /// DisplayName is namespace-qualified here and below because both DevExpress.Xpo and
        /// System.ComponentModel are imported and each defines that attribute.
        /// </summary>
        [Association("StudioAmministratori-StudioAmministratoriSedeAssemblea"), DevExpress.Xpo.DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }

        /// <summary>
        /// Size(800) sets the column length XPO uses for this string.
        /// </summary>
        [Size(800)]
        [System.ComponentModel.DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

    }
}
