/*
 * Persists the link between an Intervento and a Fornitore, with an unlimited free-text note. The
 * validator registers no rules. Both references are plain associations, so XPO pairs each one with
 * the collection on the other type that carries the same association name.
 */
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Attributes;
using FluentValidation.Attributes;
using FluentValidation;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class InterventoFornitoriValidator : AbstractValidator<InterventoFornitori>
    {
        public InterventoFornitoriValidator()
        {
        }
    }

    [Validator(typeof(InterventoFornitoriValidator))]
    public class InterventoFornitori : TrackedEntity<Guid>
    {
        Intervento _intervento;
        [Association("Intervento-InterventoFornitori")]
        [DevExpress.Xpo.DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }

        /// <summary>
        /// Named Fornitori but holds a single Fornitore reference; each row links exactly one
        /// supplier to one Intervento.
        /// </summary>
        Anagrafiche.Fornitore _fornitori;
        [Association("Fornitore-InterventoFornitori")]
        [DevExpress.Xpo.DisplayName("Fornitori")]
        public Anagrafiche.Fornitore Fornitori
        {
            get { return _fornitori; }
            set { SetPropertyValue(nameof(Fornitori), ref _fornitori, value); }
        }

        string _testo;
        [System.ComponentModel.DisplayName("Testo")]
        [Size(SizeAttribute.Unlimited)]
        public string Testo
        {
            get { return _testo; }
            set { SetPropertyValue(nameof(Testo), ref _testo, value); }
        }

        public InterventoFornitori()
        { }

        public InterventoFornitori(Session session) : base(session)
        { }

    }
}
