/*
 * Defines a generic holder that pairs a database model with a dialog model for PDF generation. It
 * also defines an XPO entity that links a detraction year to the name of an appointed condominium
 * member, plus the validator attached to that entity through an attribute.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Enums;
using DevExpress.Xpo;
using System.ComponentModel;
using TormeRa.Model.Common;

namespace TormeRa.Model.DetrazioniFiscali
{
    public class GenerazionePDFModel<T1, T2>
        where T1 : class 
        where T2 : class 
    {
        public T1 dbModel { get; set; }
        public T2 dialogModel { get; set; }
    }

    [FluentValidation.Attributes.Validator(typeof(AnnoDetrazioneDatiCirValidator))]
    public class AnnoDetrazioneDatiCir : TrackedEntity<Guid>
    {
        protected override void OnDeleting()
        {
            base.OnDeleting();
        }

        public AnnoDetrazioneDatiCir() { }

        public AnnoDetrazioneDatiCir(Session session) : base(session) { }

        public override void AfterConstruction() { base.AfterConstruction(); }

        /// <summary>
        /// The Association name must match the one on the collection side in AnnoDetrazione for XPO
        /// to link both ends.
        /// </summary>
        [Association("AnnoDetrazione-AnnoDetrazioneDatiCir")]
        [DevExpress.Xpo.DisplayName("AnnoDetrazione")]
        public AnnoDetrazione AnnoDetrazione
        {
            get { return _annoDetrazione; }
            // SetPropertyValue stores the value and raises change notification, so XPO tracks the
            // modification before saving.
            set { SetPropertyValue(nameof(AnnoDetrazione), ref _annoDetrazione, value); }
        }

        [System.ComponentModel.DisplayName("CondominoIncaricato")]
        public string CondominoIncaricato
        {
            get { return _condominoIncaricato; }
            set { SetPropertyValue(nameof(CondominoIncaricato), ref _condominoIncaricato, value); }
        }

        private AnnoDetrazione _annoDetrazione;
        private string _condominoIncaricato;
    }

    public class AnnoDetrazioneDatiCirValidator : FluentValidation.AbstractValidator<AnnoDetrazioneDatiCir>
    {
        /// <summary>
        /// The validator declares no rules, so every AnnoDetrazioneDatiCir passes validation.
        /// </summary>
        public AnnoDetrazioneDatiCirValidator()
        { }
    }
}
