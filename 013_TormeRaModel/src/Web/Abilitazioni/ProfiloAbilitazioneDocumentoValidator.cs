/*
 * Links one access profile to one single document, with a flag that denies access, as an XPO
 * persistent object. Its validator rejects an entry with no Profilo, while Documento may be left
 * null.
 */
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;
using System;


namespace TormeRa.Model.Web.Abilitazioni
{
    public class ProfiloAbilitazioneDocumentoValidator : AbstractValidator<ProfiloAbilitazioneDocumento>
    {
        public ProfiloAbilitazioneDocumentoValidator()
        {
            this.RuleFor(x => x.Profilo).NotNull();
        }
    }
    [Validator(typeof(ProfiloAbilitazioneDocumentoValidator))]
    public class ProfiloAbilitazioneDocumento : TrackedEntity<Guid>, IProfiloAbilitazioneOggetto
    {
        public ProfiloAbilitazioneDocumento()
        {
        }
        public ProfiloAbilitazioneDocumento(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        private ProfiloAbilitazione _profilo;
        /// <summary>
        /// Profilo and Documento share an index that is not unique, so unlike the category link the
        /// database does not stop the same profile from being tied to one document more than once.
        /// The association name pairs this reference with ProfiloAbilitazione.DocumentiAssociati.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Profilo"), DevExpress.Xpo.Association("ProfiloAbilitazione-ProfiloAbilitazioneDocumento"), DevExpress.Xpo.Indexed("Documento")]
        public ProfiloAbilitazione Profilo
        {
            get { return _profilo; }
            set { SetPropertyValue(nameof(Profilo), ref _profilo, value); }
        }
        private Documenti.Documento _documento;
        /// <summary>
        /// Pairs with the end on Documento that carries the same association name; renaming either
        /// end breaks the link.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Documento"), DevExpress.Xpo.Association("Documento-ProfiloAbilitazioneDocumento")]
        public Documenti.Documento Documento
        {
            get { return _documento; }
            set { SetPropertyValue(nameof(Documento), ref _documento, value); }
        }
        bool _negaAccesso;
        [DevExpress.Xpo.DisplayName("NegaAccesso")]
        public bool NegaAccesso
        {
            get { return _negaAccesso; }
            set { SetPropertyValue(nameof(NegaAccesso), ref _negaAccesso, value); }
        }

    }
}
