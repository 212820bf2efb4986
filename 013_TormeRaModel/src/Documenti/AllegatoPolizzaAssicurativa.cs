/*
 * Describes an archived attachment that belongs to an insurance policy. It is persisted through
 * XPO and checked by a FluentValidation validator that requires the policy to be set. The
 * condominium and the export folder are not stored on the attachment but read through the linked
 * policy, so both lookups depend on that association being filled.
 */
using System;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Documenti
{
    public class AllegatoPolizzaAssicurativaValidator : AbstractValidator<AllegatoPolizzaAssicurativa>
    {
        public AllegatoPolizzaAssicurativaValidator()
        {
            RuleFor(x => x.PolizzaAssicurativa).NotNull();
        }
    }

    [Validator(typeof(AllegatoPolizzaAssicurativaValidator))]
    public class AllegatoPolizzaAssicurativa : DocumentoArchivio
    {
        public AllegatoPolizzaAssicurativa() : base() { }
        public AllegatoPolizzaAssicurativa(Session session) : base(session) { }

        /// <summary>
        /// Shares its association name with the policy's attachment collection, so XPO keeps both
        /// sides in step when this reference changes.
        /// </summary>
        private PolizzaAssicurativa _polizzaAssicurativa;
        [Association("PolizzaAssicurativa-AllegatoPolizzaAssicurativa")]
        public PolizzaAssicurativa PolizzaAssicurativa
        {
            get { return _polizzaAssicurativa; }
            set { SetPropertyValue(nameof(PolizzaAssicurativa), ref _polizzaAssicurativa, value); }
        }

        private DateTime _dataDocumento;
        public DateTime DataDocumento
        {
            get { return _dataDocumento; }
            set { SetPropertyValue(nameof(DataDocumento), ref _dataDocumento, value); }
        }

        private DateTime _dataRegistrazione;
        public DateTime DataRegistrazione
        {
            get { return _dataRegistrazione; }
            set { SetPropertyValue(nameof(DataRegistrazione), ref _dataRegistrazione, value); }
        }

        /// <summary>
        /// Reaches the condominium through the policy; the validator's not-null rule on the policy
        /// is what this navigation relies on.
        /// </summary>
        public Condominio GetCondominio()
        {
            return PolizzaAssicurativa.Condominio;
        }

        public override string GetCartellaEsportazione()
        {
            return PolizzaAssicurativa.GetCartellaEsportazione();
        }
    }
}
