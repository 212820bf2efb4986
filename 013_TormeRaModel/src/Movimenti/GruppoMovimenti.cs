/*
 * Stores a dated, described group of Movimento records that belongs to a Condominio and may be
 * linked to a Pagamento, and keeps the children in step with the group. On save, unless
 * IgnoreOnSavingChanges is set, the group's Data, Descrizione and Condominio are copied onto every
 * child before the base save logic runs. A child's own values for those three fields are therefore
 * overwritten. The companion validator requires a non-default Data and applies the Movimento
 * validator to each child.
 */
using TormeRa.Common.Attributes;
using TormeRa.Common.ValueConverters;
using TormeRa.Model.Condomini;
using TormeRa.Model.Pagamenti;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Movimenti
{
    [Validator(typeof(GruppoMovimentiValidator))]
    public class GruppoMovimenti : TormeRa.Common.TrackedEntity<Guid>
    {
        /// <summary>
        /// Not stored in the database; it exists only on this in-memory instance. It must be set on
        /// each instance, before saving, whenever the copy to the children is to be skipped.
        /// </summary>
        [NonPersistent]
        public bool IgnoreOnSavingChanges { get; set; }


        protected override void OnSaving()
        {
            // Even when the copy is skipped, base.OnSaving still runs, so the inherited save
            // handling happens in both paths.
            if(IgnoreOnSavingChanges)
            {
                // silent
                base.OnSaving();
                return;
            }


            // Reading Movimenti loads the collection if it is not loaded yet. Each child then
            // takes the group's date, description and Condominio.
            foreach (var item in this.Movimenti)
            {
                item.Data = this.Data;
                item.Descrizione = this.Descrizione;
                item.Condominio = this.Condominio;
            }

            base.OnSaving();
        }

        #region Properties


        [Association("Condominio-GruppoMovimenti")]
        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get
            {
                return _condominio;
            }
            set
            {
                SetPropertyValue("Condominio", ref this._condominio, value);
            }
        }
        private Condominio _condominio;

        [DisplayName("Data")]
        [ValueConverter(typeof(StripTimeConverter))]
        public DateTime Data
        {
            get
            {
                return this._data;
            }
            set
            {
                base.SetPropertyValue("Data", ref this._data, value);
            }
        }
        private DateTime _data;

        [Size(500)]
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get
            {
                return _descrizione;
            }
            set
            {
                SetPropertyValue("Descrizione", ref this._descrizione, value);
            }
        }
        private string _descrizione;


        /// <summary>
        /// Aggregated makes the children part of the group for XPO saves and deletes.
        /// DeleteOnRemove deletes a Movimento when it is removed from this collection, instead of
        /// only unlinking it.
        /// </summary>
        [Aggregated]
        [Association("GruppoMovimenti-Movimento"), DeleteOnRemove]
        public XPCollection<Movimento> Movimenti
        {
            get
            {
                return GetCollection<Movimento>("Movimenti");
            }
        } 

        [Association("Pagamento-GruppoMovimenti")]
        [DisplayName("Pagamento")]
        public Pagamento Pagamento
        {
            get
            {
                return _pagamento;
            }
            set
            {
                SetPropertyValue("Pagamento", ref this._pagamento, value);
            }
        }
        private Pagamento _pagamento;

        #endregion


        #region Ctor 


        public GruppoMovimenti() {  }

        public GruppoMovimenti(Session session) : base(session) {  }

        #endregion
    }

    public class GruppoMovimentiValidator : AbstractValidator<GruppoMovimenti>
    {
        public GruppoMovimentiValidator()
        {

            // For a DateTime, NotEmpty fails only on the default value, so an unset Data is
            // rejected.
            RuleFor(x => x.Data)
               .NotEmpty();

            // Each child Movimento is checked with the validator that the shared factory returns
            // for Movimento, so the group fails validation if any child fails.
            RuleForEach(x => x.Movimenti).SetValidator(TormeRa.Common.Validation.ValidatorFactory.Current.GetValidator<Movimento>());

        }
    }


}
