/*
 * Links one access profile to one document category, with a flag that denies access, as an XPO
 * persistent object. Every property goes through SetPropertyValue so the session sees each change.
 * The validator bound by the attribute holds no rules, so any combination of values passes
 * validation.
 */
using TormeRa.Common;
using FluentValidation;
using FluentValidation.Attributes;
using System;


namespace TormeRa.Model.Web.Abilitazioni
{
    public class ProfiloAbilitazioneCategoriaValidator : AbstractValidator<ProfiloAbilitazioneCategoria>
    {
        public ProfiloAbilitazioneCategoriaValidator()
        {
        }
    }
    [Validator(typeof(ProfiloAbilitazioneCategoriaValidator))]
    public class ProfiloAbilitazioneCategoria : TrackedEntity<Guid>, IProfiloAbilitazioneOggetto
    {
        public ProfiloAbilitazioneCategoria()
        {
        }
        public ProfiloAbilitazioneCategoria(DevExpress.Xpo.Session session)
            : base(session)
        {
        }

        private ProfiloAbilitazione _profilo;
        /// <summary>
        /// The index spans Profilo plus CategoriaDocumenti and is unique, so the database accepts
        /// at most one row for each pair of profile and category. The association name must match
        /// the one on ProfiloAbilitazione.CategorieAssociate for XPO to pair the two ends.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Profilo"), DevExpress.Xpo.Association("ProfiloAbilitazione-ProfiloAbilitazioneCategoria"), DevExpress.Xpo.Indexed("CategoriaDocumenti", Unique = true)]
        public ProfiloAbilitazione Profilo
        {
            get { return _profilo; }
            set { SetPropertyValue(nameof(Profilo), ref _profilo, value); }
        }
        private Documenti.CategoriaDocumenti _categoriaDocumenti;
        [DevExpress.Xpo.DisplayName("CategoriaDocumenti"), DevExpress.Xpo.Association("CategoriaDocumenti-ProfiloAbilitazioneCategoria")]
        public Documenti.CategoriaDocumenti CategoriaDocumenti
        {
            get { return _categoriaDocumenti; }
            set { SetPropertyValue(nameof(CategoriaDocumenti), ref _categoriaDocumenti, value); }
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
