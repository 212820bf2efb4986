/*
 * Persists one partial amount of a GruppoRate: an Importo with description, four ownership flags
 * and optional Guid references to a tabella millesimale and a lettura. Its SuddivisioneRate
 * collection spreads this amount over individual Rata. It is owned by GruppoRate.ImportiSuddivisi
 * and in turn owns its RataParzialeImporto rows, so deleting the group cascades down to them. The
 * attached validator declares no rules.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;
using System;
using System.Drawing;
using FluentValidation.Attributes;

namespace TormeRa.Model.Gestioni.Rate
{
    public class GruppoRateImportoParzialeValidator : FluentValidation.AbstractValidator<GruppoRateImportoParziale>
    {
        public GruppoRateImportoParzialeValidator()
        {
        }
    }

    [Validator(typeof(GruppoRateImportoParzialeValidator))]
    public class GruppoRateImportoParziale : Entity<Guid>
    {
        public GruppoRateImportoParziale() { }

        /// <summary>
        /// XPO uses this constructor to bind the object to a Session when loading or creating it.
        /// </summary>
        public GruppoRateImportoParziale(Session session) : base(session) { }

        private GruppoRate _gruppoRate;
        /// <summary>
        /// Pairs with GruppoRate.ImportiSuddivisi; setting this reference also makes the object
        /// appear in that collection, since XPO keeps both ends of an association in step.
        /// </summary>
        [DisplayName("GruppoRate")]
        [Association("GruppoRate-GruppoRateImportoParziale")]
        public GruppoRate GruppoRate
        {
            get { return _gruppoRate; }
            set { SetPropertyValue("GruppoRate", ref _gruppoRate, value); }
        }

        /// <summary>
        /// No range is checked here or in the empty validator, so zero and negative amounts are
        /// stored as given.
        /// </summary>
        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        private string _descrizione;
        [Size(400)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        /// <summary>
        /// Conduzione, Usufrutto, Proprieta and NudaProprieta are independent flags. Nothing in
        /// this class makes them exclusive, so any combination, including none, can be saved.
        /// </summary>
        private bool _conduzione;
        [DisplayName("Conduzione")]
        public bool Conduzione
        {
            get { return _conduzione; }
            set { SetPropertyValue("Conduzione", ref _conduzione, value); }
        }

        private bool _usufrutto;
        [DisplayName("Usufrutto")]
        public bool Usufrutto
        {
            get { return _usufrutto; }
            set { SetPropertyValue("Usufrutto", ref _usufrutto, value); }
        }
        private bool _proprieta;
        [DisplayName("Proprieta")]
        public bool Proprieta
        {
            get { return _proprieta; }
            set { SetPropertyValue("Proprieta", ref _proprieta, value); }
        }

        private bool _nudaProprieta;
        [DisplayName("NudaProprieta")]
        public bool NudaProprieta
        {
            get { return _nudaProprieta; }
            set { SetPropertyValue("NudaProprieta", ref _nudaProprieta, value); }
        }

        /// <summary>
        /// Kept as a bare nullable Guid rather than an association, so XPO keeps no link to the
        /// referenced record; null means no table is set. Lettura below follows the same pattern.
        /// </summary>
        private Guid? _TabellaMillesimale;
        [DisplayName("Tabella millesimale")]
        [Nullable(true)]
        public Guid? TabellaMillesimale
        {
            get { return _TabellaMillesimale; }
            set { SetPropertyValue("TabellaMillesimale", ref _TabellaMillesimale, value); }
        }

        /// <summary>
        /// Pairs with RataParzialeImporto.ParzialeCollegato; because it is aggregated, deleting
        /// this partial amount also deletes its per-Rata splits.
        /// </summary>
        [Association("GruppoRateImportoParziale-RataParzialeImporto"), Aggregated, DeleteOnRemove]
        public XPCollection<RataParzialeImporto> SuddivisioneRate
        {
            get { return GetCollection<RataParzialeImporto>("SuddivisioneRate"); }
        }

        private Guid? _Lettura;
        [DisplayName("Lettura")]
        [Nullable(true)]
        public Guid? Lettura
        {
            get { return _Lettura; }
            set { SetPropertyValue("Lettura", ref _Lettura, value); }
        }
    }
}
