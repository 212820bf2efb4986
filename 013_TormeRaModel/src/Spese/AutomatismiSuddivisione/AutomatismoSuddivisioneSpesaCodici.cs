/*
 * A persistent, change-tracked entity keyed by Guid that stores one code entry of a split
 * automation: a description of up to 100 characters, the owning AutomatismoSuddivisioneSpesa, and
 * a flag marking the entry as excluded. Every setter goes through SetPropertyValue, so edits reach
 * the XPO session's change tracking. The validator named in the class attribute requires a
 * description of at least four non-blank characters and a non-null owner.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Spese.AutomatismiSuddivisione {
    [ValidatorAttribute(typeof(AutomatismoSuddivisioneSpesaCodiciValidator))]
    public class AutomatismoSuddivisioneSpesaCodici : TrackedEntity<Guid> {
        public AutomatismoSuddivisioneSpesaCodici()
            : base() {
        }

        public AutomatismoSuddivisioneSpesaCodici(Session session)
            : base(session) {
        }

        private string _descrizione;

        /// <summary>
        /// The storage column holds at most 100 characters, while the validator below sets the
        /// lower bound at 4.
        /// </summary>
        [Size(100)]
        [DisplayName("Descrizione")]
        public string Descrizione {
            get {
                return _descrizione;
            }
            set {
                SetPropertyValue<string>("Descrizione", ref _descrizione, value);
            }
        }

        private AutomatismoSuddivisioneSpesa _automatismoSuddivisioneSpesa;
        /// <summary>
        /// XPO pairs the two ends of a relationship by association name, so this string must match
        /// the one on the collection side in AutomatismoSuddivisioneSpesa.
        /// </summary>
        [Association("AutomatismoSuddivisioneSpesaCodici-AutomatismoSuddivisioneSpesa")]
        [DisplayName("AutomatismoSuddivisioneSpesa")]
        public AutomatismoSuddivisioneSpesa AutomatismoSuddivisioneSpesa {
            get {
                return _automatismoSuddivisioneSpesa;
            }
            set {
                SetPropertyValue<AutomatismoSuddivisioneSpesa>("AutomatismoSuddivisioneSpesa", ref _automatismoSuddivisioneSpesa, value);
            }
        }

        private bool _escluso;
        [DisplayName("Escluso")]
        [Nullable(false)]
        public bool Escluso {
            get {
                return _escluso;
            }
            set {
                SetPropertyValue<bool>("Escluso", ref _escluso, value);
            }
        }
    }
    public class AutomatismoSuddivisioneSpesaCodiciValidator : AbstractValidator<AutomatismoSuddivisioneSpesaCodici> {
        const int MIN_DESCRIPTION_LENGTH = 4;
        public AutomatismoSuddivisioneSpesaCodiciValidator() {
            // At most one failure is reported per value: null, empty or whitespace-only text gives
            // "Descrizione assente", and only otherwise is the length checked, so "abc" (3
            // characters) fails with the minimum-length message.
            RuleFor(x => x.Descrizione).Custom((description, context) => {
                if (string.IsNullOrWhiteSpace(description)) {
                    context.AddFailure("Codice automatismo", "Descrizione assente");
                } else if (description.Length < 4) {
                    context.AddFailure("Codice automatismo", string.Format("Descrizione deve essere di almeno {0} caratteri", MIN_DESCRIPTION_LENGTH));
                }
            });
            // An entry without an owning automation is rejected.
            RuleFor(x => x.AutomatismoSuddivisioneSpesa).NotNull();
        }
    }
}
