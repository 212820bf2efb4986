/*
 * Models the document categories of a condominium as a tree, where each category has an optional
 * parent and owns its subcategories and documents through XPO associations. The tree is walked
 * upward to build the lookup text, and downward to find descendants and to compute web visibility.
 * Per-profile web access comes from the associated profile entries: deny entries exclude a
 * profile, and any allow entry turns the list into a whitelist. The validator also rejects a
 * parent that is the category itself or one of its descendants.
 */
using System;
using System.Drawing;
using System.Linq;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Web.Abilitazioni;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Documenti
{
    [Validator(typeof(CategoriaDocumentiValidator))]
    public class CategoriaDocumenti : TrackedEntity<Guid>, ILookupItem
    {
        private Condominio _condominio;
        private string _titolo;
        private string _descrizione;
        private int _ordinamento;
        private Color _colore;
        private CategoriaDocumenti _categoriaSuperiore;
        private bool _webEnabled;

        /// <summary>
        /// Deletion is refused with a ModelException while any document or subcategory is still
        /// linked. The checks run before the base deletion logic, so nothing is deleted when they
        /// fail.
        /// </summary>
        protected override void OnDeleting()
        {
            if (Documenti.Count > 0)
                throw new ModelException(this, "Categoria con documenti collegati");

            if (Categorie.Count > 0)
                throw new ModelException(this, "Categoria con sottocategorie");

            base.OnDeleting();
        }

        /// <summary>
        /// Depth-first search over the subtree. It returns true when a direct child has the
        /// argument's Id or contains it further down, and false for a category with no children.
        /// </summary>
        public bool Contiene(CategoriaDocumenti categoria)
        {
            if (Categorie.Any(x => x.Id == categoria.Id || x.Contiene(categoria)))
                return true;

            return false;
        }

        public override string ToString()
        {
            return DescrizioneLookup;
        }

        public int NumeroDocumenti
        {
            get { return Documenti.Count; }
        }

        /// <summary>
        /// Walks up the parent chain, prepending each title, so for C under B under A the text is
        /// "A \ B \ C". The walk stops at the root or if it meets this category again.
        /// </summary>
        public string DescrizioneLookup
        {
            get
            {
                var parent = CategoriaSuperiore;
                var result = "";

                while (parent != null && parent != this)
                {
                    result = $"{parent.Titolo} \\ {result}";
                    parent = parent.CategoriaSuperiore;
                }

                return $"{result}{Titolo}";
            }
        }

        public CategoriaDocumenti() { }
        public CategoriaDocumenti(Session session) : base(session) { }

        /// <summary>
        /// XPO calls this for newly created objects, not for loaded ones, so white is only the
        /// starting colour of a new category.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Colore = Color.White;
        }

        [Association("Condominio-CategoriaDocumenti")]
        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }

        [DisplayName("Titolo")]
        [Size(400)]
        public string Titolo
        {
            get { return _titolo; }
            set { SetPropertyValue(nameof(Titolo), ref _titolo, value); }
        }

        [Size(-1)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }

        [System.ComponentModel.DisplayName("Ordinamento")]
        public int Ordinamento
        {
            get { return _ordinamento; }
            set { SetPropertyValue(nameof(Ordinamento), ref _ordinamento, value); }
        }

        [System.ComponentModel.DisplayName("Colore")]
        [ValueConverter(typeof(ColorValueConverter))]
        public Color Colore
        {
            get { return _colore; }
            set { SetPropertyValue(nameof(Colore), ref _colore, value); }
        }

        [Association("CategoriaDocumenti-Documento"), Aggregated]
        public XPCollection<Documento> Documenti
        {
            get { return GetCollection<Documento>(nameof(Documenti)); }
        }

        [Association("CategoriaDocumenti-CategoriaSuperiore")]
        [DisplayName("CategoriaSuperiore")]
        public CategoriaDocumenti CategoriaSuperiore
        {
            get { return _categoriaSuperiore; }
            set { SetPropertyValue(nameof(CategoriaSuperiore), ref _categoriaSuperiore, value); }
        }

        [Association("CategoriaDocumenti-CategoriaSuperiore"), Aggregated]
        public XPCollection<CategoriaDocumenti> Categorie
        {
            get { return GetCollection<CategoriaDocumenti>(nameof(Categorie)); }
        }

        [DisplayName("WebEnabled")]
        public bool WebEnabled
        {
            get { return _webEnabled; }
            set { SetPropertyValue(nameof(WebEnabled), ref _webEnabled, value); }
        }

        [Association("CategoriaDocumenti-ProfiloAbilitazioneCategoria"), Aggregated, DeleteOnRemove]
        public XPCollection<ProfiloAbilitazioneCategoria> ProfiliAssociati
        {
            get { return GetCollection<ProfiloAbilitazioneCategoria>(nameof(ProfiliAssociati)); }
        }

        /// <summary>
        /// The checks run in order. Web disabled or an empty profile Id denies access, and having
        /// no entries with a profile allows every profile. A deny entry for the profile denies, and
        /// if any allow entry exists the profile must be listed. Example with entries {P1 allow, P2
        /// deny}: P1 is true, while P2 and P3 are false; with only {P2 deny}, P3 is true.
        /// </summary>
        public bool IsProfiloAutorizzato(Guid idProfilo)
        {
            if (!WebEnabled)
                return false;

            if (idProfilo == Guid.Empty)
                return false;

            var profili = ProfiliAssociati.Where(x => x.Profilo != null).ToList();

            if (profili.Count == 0)
                return true;

            if (profili.Any(x => x.Profilo.Id == idProfilo && x.NegaAccesso))
                return false;

            if (profili.Any(x => !x.NegaAccesso) && profili.All(x => x.Profilo.Id != idProfilo))
                return false;

            return true;
        }

        /// <summary>
        /// Applies the same deny and whitelist rules starting from WebEnabled, without the empty-Id
        /// check. It then overrides them to visible when any subcategory, checked recursively, is
        /// visible to the profile, so a hidden category still shows as the path to a visible one.
        /// </summary>
        public bool IsVisibileProfilo(Guid idProfilo)
        {
            var visibile = WebEnabled;
            var profili = ProfiliAssociati.Where(x => x.Profilo != null).ToList();

            if (profili.Any(x => x.Profilo.Id == idProfilo && x.NegaAccesso))
                visibile = false;

            if (profili.Any(x => !x.NegaAccesso) && profili.All(x => x.Profilo.Id != idProfilo))
                visibile = false;

            if (Categorie.Count > 0 && Categorie.Any(c => c.IsVisibileProfilo(idProfilo)))
                visibile = true;

            return visibile;
        }
    }

    public class CategoriaDocumentiValidator : AbstractValidator<CategoriaDocumenti>
    {
        public CategoriaDocumentiValidator()
        {
            RuleFor(x => x.Condominio).NotNull();
            RuleFor(x => x.Titolo).NotEmpty();

            RuleFor(x => x.ProfiliAssociati)
                .SetValidator(new ProfiliAssociatiValidator())
                .WithName("Profili Abilitati");

            RuleFor(x => x.ProfiliAssociati)
                .Must(x => x.All(p => p.Profilo != null))
                .WithMessage("Indicare il profilo nei profili associati");

            // FluentValidation passes the validated category as the first lambda argument and the
            // property value as the second. So here "parent" is the category itself and "me" is
            // its chosen parent.
            RuleFor(x => x.CategoriaSuperiore)
                .Must((parent, me) => 
                {
                    if (parent == null)
                        return true;

                    // Equal Ids mean the category was made its own parent: the chosen parent's own
                    // CategoriaSuperiore is cleared and the rule fails.
                    if (me.Id == parent.Id)
                    {
                        me.CategoriaSuperiore = null;
                        return false;
                    }

                    // Fails when the chosen parent lies in this category's subtree, since that
                    // would close a cycle.
                    if (parent.Contiene(me))
                        return false;

                    return true;
                })
                .WithMessage("Impossibile assegnare come categoria superiore una categoria figlia o la categoria stessa")
                .When(x => x.CategoriaSuperiore != null);
        }
    }
}
