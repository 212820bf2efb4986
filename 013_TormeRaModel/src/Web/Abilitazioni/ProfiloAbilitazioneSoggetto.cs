/*
 * Assigns an access profile to a subject within one condominium, stored as an XPO persistent
 * object. The validator requires all three references. The unique index on Soggetto plus
 * Condominio means each subject holds at most one profile per condominium.
 */
using TormeRa.Common;
using System;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Web.Abilitazioni
{
    public class ProfiloAbilitazioneSoggettoValidator : AbstractValidator<ProfiloAbilitazioneSoggetto>
    {
        public ProfiloAbilitazioneSoggettoValidator()
        {
            this.RuleFor(x => x.Condominio).NotNull();
            this.RuleFor(x => x.Profilo).NotNull();
            this.RuleFor(x => x.Soggetto).NotNull();
        }
    }
    [Validator(typeof(ProfiloAbilitazioneSoggettoValidator))]
    public class ProfiloAbilitazioneSoggetto : TrackedEntity<Guid>, IProfiloAbilitazioneOggetto
    {
        public ProfiloAbilitazioneSoggetto()
        {
        }
        public ProfiloAbilitazioneSoggetto(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        private Anagrafiche.Soggetto _soggetto;
        /// <summary>
        /// The uniqueness covers the pair, so the database refuses a second row with the same
        /// Soggetto and Condominio even when its Profilo differs. For example, subject S in
        /// condominium C can hold profile A or profile B, but not both; S can still hold A in
        /// another condominium D.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Soggetto"), DevExpress.Xpo.Association("Soggetto-ProfiloAbilitazioneSoggetto"), DevExpress.Xpo.Indexed("Condominio", Unique = true)]
        public Anagrafiche.Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }
        private Condomini.Condominio _condominio;
        [DevExpress.Xpo.DisplayName("Condominio"), DevExpress.Xpo.Association("Condominio-ProfiloAbilitazioneSoggetto")]
        public Condomini.Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }
        private ProfiloAbilitazione _profilo;
        [DevExpress.Xpo.DisplayName("Profilo"), DevExpress.Xpo.Association("ProfiloAbilitazione-ProfiloAbilitazioneSoggetto")]
        public ProfiloAbilitazione Profilo
        {
            get { return _profilo; }
            set { SetPropertyValue(nameof(Profilo), ref _profilo, value); }
        }
    }

}
