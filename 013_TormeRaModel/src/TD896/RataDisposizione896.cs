/*
 * Link entity joining one instalment (Rata) to one payment order (Disposizione896); since each row
 * holds one of each and both references are associations, an order can cover several instalments
 * and both sides can list their rows. Its validator is attached through the Validator attribute.
 */
using TormeRa.Common;
using TormeRa.Model.Gestioni.Rate;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.TD896 {
    public class RataDisposizione896Validator : AbstractValidator<RataDisposizione896> {
        public RataDisposizione896Validator() {
        }
    }

    [Validator(typeof(RataDisposizione896Validator))]
    public class RataDisposizione896 : TrackedEntity<Guid> {
        private Rata _rata;
        private Disposizione896 _disposizione896;

        public RataDisposizione896() : base() { }
        public RataDisposizione896(Session session) : base(session) { }

        /// <summary>
        /// The association names must match the collection attributes on Rata and Disposizione896.
        /// </summary>
        [Association("Rata-RataDisposizione896")]
        [DisplayName("Rata")]
        public Rata Rata {
            get { return _rata; }
            // The property name is a string literal and must follow any rename of the property.
            set { SetPropertyValue("Rata", ref _rata, value); }
        }

        [Association("Disposizione896-RataDisposizione896")]
        [DisplayName("Disposizione896")]
        public Disposizione896 Disposizione896 {
            get { return _disposizione896; }
            set { SetPropertyValue("Disposizione896", ref _disposizione896, value); }
        }
    }
}
