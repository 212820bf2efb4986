/*
 * Persists a group of installments under a Gestione: dates, descriptions, a TipoRata, two flags,
 * and two owned child collections. The children are the partial amounts
 * (GruppoRateImportoParziale) and the Rata records. Both collections are aggregated with
 * DeleteOnRemove, so XPO deletes the children with the group and also when they are removed from
 * the collection. Before the group is deleted, OnDeleting also deletes the RateSubentro objects of
 * each Rata. The attached validator declares no rules.
 */
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using Newtonsoft.Json;
using System;
using System.Drawing;
using TormeRa.Common;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Rate
{
    /// <summary>
    /// With no rules in the constructor, FluentValidation reports every GruppoRate as valid.
    /// </summary>
    public class GruppoRateValidator : FluentValidation.AbstractValidator<GruppoRate>
    {
        public GruppoRateValidator()
        {
        }
    }

    [Validator(typeof(GruppoRateValidator))]
    public class GruppoRate : Entity<Guid>
    {
        public GruppoRate() { }
        /// <summary>
        /// XPO uses this constructor to bind the object to a Session when it loads or creates it;
        /// the parameterless one builds it without a Session.
        /// </summary>
        public GruppoRate(Session session) : base(session) { }

        private Gestione _gestione;
        /// <summary>
        /// The association name must match the one on the Gestione side, because XPO pairs the two
        /// ends by that string and not by property name.
        /// </summary>
        [Association("Gestione-GruppoRate"), DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue("Gestione", ref _gestione, value); }
        }
        private DateTime _dataEmissione;
        [DisplayName("DataEmissione")]
        public DateTime DataEmissione
        {
            get { return _dataEmissione; }
            set { SetPropertyValue("DataEmissione", ref _dataEmissione, value); }
        }
        
        private DateTime _dataScadenza;
        [DisplayName("DataScadenza")]
        public DateTime DataScadenza
        {
            get { return _dataScadenza; }
            set { SetPropertyValue("DataScadenza", ref _dataScadenza, value); }
        }

        private string _descrizione;
        /// <summary>
        /// Size caps the database column at 400 characters; DescrizioneBreve below is capped at 25.
        /// </summary>
        [Size(400)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        private string _descrizioneBreve;
        [Size(25)]
        [DisplayName("DescrizioneBreve")]
        public string DescrizioneBreve
        {
            get { return _descrizioneBreve; }
            set { SetPropertyValue("DescrizioneBreve", ref _descrizioneBreve, value); }
        }

        private TipoRata _tipoRata;
        [DisplayName("TipoRata")]
        public TipoRata TipoRata
        {
            get { return _tipoRata; }
            set { SetPropertyValue("TipoRata", ref _tipoRata, value); }
        }

        private bool _detrazione;
        [DisplayName("Detrazione")]
        public bool Detrazione
        {
            get { return _detrazione; }
            set { SetPropertyValue("Detrazione", ref _detrazione, value); }
        }

        /// <summary>
        /// Nullable(true) lets the column store null, so ImportiAutomatici has three states: true,
        /// false and not set.
        /// </summary>
        private bool? _importiAutomatici;
        [DisplayName("Importi automatici")]
        [Nullable(true)]
        public bool? ImportiAutomatici
        {
            get { return _importiAutomatici; }
            set { SetPropertyValue("ImportiAutomatici", ref _importiAutomatici, value); }
        }

        /// <summary>
        /// Aggregated plus DeleteOnRemove means a partial amount is deleted when the group is
        /// deleted and also when it is removed from this collection, not merely unlinked.
        /// </summary>
        [Association("GruppoRate-GruppoRateImportoParziale"), Aggregated, DeleteOnRemove]
        public XPCollection<GruppoRateImportoParziale> ImportiSuddivisi
        {
            get { return GetCollection<GruppoRateImportoParziale>("ImportiSuddivisi"); }
        }
        [Association("GruppoRate-Rata"), Aggregated, DeleteOnRemove]
        public XPCollection<Rata> Rate
        {
            get { return GetCollection<Rata>("Rate"); }
        }

        /// <summary>
        /// Walks Rate while it is still populated and deletes each Rata's RateSubentro objects,
        /// then calls the base so normal XPO deletion proceeds. A group with no Rate deletes
        /// nothing here.
        /// </summary>
        protected override void OnDeleting()
        {
            foreach (var rata in Rate)
            {
                // A Rata whose RateSubentro is empty is skipped, so Session.Delete is only called
                // on collections with at least one item.
                if (rata.RateSubentro.Count > 0)
                {
                    Session.Delete(rata.RateSubentro);
                }
            }
            base.OnDeleting();
        }
    }
}
