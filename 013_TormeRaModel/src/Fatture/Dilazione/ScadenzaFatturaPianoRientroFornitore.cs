/*
 * Stores a link record between one PianoRientroFornitore and one ScadenzaFattura, forming the
 * items of the plan's ScadenzeCollegate collection. The validator requires both references to be
 * set.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Fatture.Dilazione
{
    public class ScadenzaFatturaPianoRientroFornitoreValidator : AbstractValidator<ScadenzaFatturaPianoRientroFornitore>
    {
        public ScadenzaFatturaPianoRientroFornitoreValidator()
        {
            RuleFor(x => x.PianoRientro).NotNull();
            RuleFor(x => x.ScadenzaFattura).NotNull();
        }
    }

    [Validator(typeof(ScadenzaFatturaPianoRientroFornitoreValidator))]
    public class ScadenzaFatturaPianoRientroFornitore : TrackedEntity<Guid>
    {
        private PianoRientroFornitore _pianoRientro;
        private ScadenzaFattura _scadenzaFattura;

        public ScadenzaFatturaPianoRientroFornitore() : base() { }
        public ScadenzaFatturaPianoRientroFornitore(Session session) : base(session) { }

        /// <summary>
        /// The association name equals the one on PianoRientroFornitore.ScadenzeCollegate, so XPO
        /// treats the two as the two ends of one relation.
        /// </summary>
        [Association("PianoRientroFornitore-ScadenzaFatturaPianoRientroFornitore")]
        public PianoRientroFornitore PianoRientro
        {
            get { return _pianoRientro; }
            set { SetPropertyValue(nameof(PianoRientro), ref _pianoRientro, value); }
        }

        [Association("ScadenzaFattura-ScadenzaFatturaPianoRientroFornitore")]
        public ScadenzaFattura ScadenzaFattura
        {
            get { return _scadenzaFattura; }
            set { SetPropertyValue(nameof(ScadenzaFattura), ref _scadenzaFattura, value); }
        }
    }
}
