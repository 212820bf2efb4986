/*
 * Link entity joining one StudioAmministratori to one Fornitore, with a validator, declared in the
 * same file and wired through the Validator attribute, that rejects a link missing either end.
 */
using TormeRa.Common;
using TormeRa.Common.Validation;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{
    public class StudioAmministratoriFornitoreValidator : FluentValidation.AbstractValidator<StudioAmministratoriFornitore>
    {
        public StudioAmministratoriFornitoreValidator()
        {
            RuleFor(x => x.Studio).NotNull();
            RuleFor(x => x.Fornitore).NotNull();
        }
    }

    [Validator(typeof(StudioAmministratoriFornitoreValidator))]
    public class StudioAmministratoriFornitore : TrackedEntity<Guid>
    {
        private StudioAmministratori _studio;
        private Fornitore _fornitore;

        public StudioAmministratoriFornitore() : base()
        {

        }
        public StudioAmministratoriFornitore(Session session) : base(session)
        {

        }
        /// <summary>
        /// XPO pairs the two ends of a relation by this association name, so it must match the
        /// attribute on the collection at the other end; the same holds for the Fornitore
        /// association below.
        /// </summary>
        [Association("StudioAmministratori-StudioAmministratoriFornitore")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }
        [Association("Fornitore-StudioAmministratoriFornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue(nameof(Fornitore), ref _fornitore, value); }
        }

    }
}
