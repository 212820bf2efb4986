/*
 * Defines an access profile owned by a studio, with the web sections it enables and three
 * collections of link rows that tie it to subjects, documents and document categories. Deletion is
 * refused while any of those links exists. A separate property validator checks a collection of
 * link rows for repeated profiles, and Descrizione doubles as the text shown in lookups.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Interfaces;
using TormeRa.Model.Studi;
using FluentValidation;
using FluentValidation.Attributes;
using FluentValidation.Validators;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Model.Web.Abilitazioni
{
    [Validator(typeof(ProfiloAbilitazioniValidator))]
    public class ProfiloAbilitazione : TrackedEntity<Guid>, ILookupItem
    {
        /// <summary>
        /// The checks run in the order subjects, documents, categories, so the exception message
        /// names the first non-empty collection even when several are filled. base.OnDeleting is
        /// reached only when all three are empty.
        /// </summary>
        protected override void OnDeleting()
        {
            if (this.SoggettiAssociati.Count > 0)
                throw new ModelException(this, "Profilo abilitazione collegato a soggetti");
            if (this.DocumentiAssociati.Count > 0)
                throw new ModelException(this, "Profilo abilitazione collegato a documenti");
            if (this.CategorieAssociate.Count > 0)
                throw new ModelException(this, "Profilo abilitazione collegato a categorie documenti");
            base.OnDeleting();
        }
        public ProfiloAbilitazione()
        {

        }
        public ProfiloAbilitazione(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        private string _descrizione;
        [DevExpress.Xpo.DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }
        StudioAmministratori _studio;
        [DevExpress.Xpo.DisplayName("Studio"), DevExpress.Xpo.Association("StudioAmministratori-ProfiloAbilitazione")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }
        [DevExpress.Xpo.DisplayName("SezioniAbilitate")]
        public SezioneWeb SezioniAbilitate
        {
            get { return _sezioniAbilitate; }
            set { SetPropertyValue(nameof(SezioniAbilitate), ref _sezioniAbilitate, value); }
        }

        SezioneWeb _sezioniAbilitate;

        /// <summary>
        /// The association name of each collection must match the one on the Profilo property of
        /// its link class, or XPO cannot pair the two ends.
        /// </summary>
        [DoNotClone]
        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ProfiloAbilitazione-ProfiloAbilitazioneSoggetto")]
        public DevExpress.Xpo.XPCollection<ProfiloAbilitazioneSoggetto> SoggettiAssociati
        {
            get { return GetCollection<ProfiloAbilitazioneSoggetto>(nameof(SoggettiAssociati)); }
        }

        [DoNotClone]
        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ProfiloAbilitazione-ProfiloAbilitazioneDocumento")]
        public DevExpress.Xpo.XPCollection<ProfiloAbilitazioneDocumento> DocumentiAssociati
        {
            get { return GetCollection<ProfiloAbilitazioneDocumento>(nameof(DocumentiAssociati)); }
        }

        [DoNotClone]
        [DevExpress.Xpo.Aggregated, DevExpress.Xpo.Association("ProfiloAbilitazione-ProfiloAbilitazioneCategoria")]
        public DevExpress.Xpo.XPCollection<ProfiloAbilitazioneCategoria> CategorieAssociate
        {
            get { return GetCollection<ProfiloAbilitazioneCategoria>(nameof(CategorieAssociate)); }
        }

        public string DescrizioneLookup => this.Descrizione;
    }

    public class ProfiliAssociatiValidator : PropertyValidator
    {
        public ProfiliAssociatiValidator()
            : base("Profili duplicati")
        {
        }

        /// <summary>
        /// Expects the property to be a non-null sequence of link rows whose Profilo is set. Rows
        /// are grouped by profile Id, and the rule fails with "Profili duplicati" when any group
        /// holds more than one row. For example, profiles A, B, A give groups A:2 and B:1, so the
        /// value is invalid, while A, B, C passes. An empty sequence has no groups and passes.
        /// </summary>
        protected override bool IsValid(PropertyValidatorContext context)
        {
            var groups = ((IEnumerable<IProfiloAbilitazioneOggetto>)context.PropertyValue).GroupBy(p => p.Profilo.Id);

            return !groups.Select(pG => new { Key = pG.Key, Count = pG.Count() }).Any(x => x.Count > 1);
        }
    }

    public class ProfiloAbilitazioniValidator : AbstractValidator<ProfiloAbilitazione>
    {
        public ProfiloAbilitazioniValidator()
        {
        }
    }
}
