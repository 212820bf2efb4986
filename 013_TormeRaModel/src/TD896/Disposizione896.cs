/*
 * Defines Disposizione896, a tracked XPO entity for one payment order inside an Invio896, linked
 * to the Soggetto it concerns and carrying amount, due date, debt description and status. It owns
 * its RataDisposizione896 installments and is linked without ownership to Versamento records. New
 * objects start in Stato896.Preparato, and on deletion RimuoviRelazione is applied to the
 * Versamenti before the base deletion runs.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using DevExpress.Xpo;
using TormeRa.Common.Attributes;
using TormeRa.Model.Condomini;
using DevExpress.Data.Filtering;
using System.Diagnostics.Eventing.Reader;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Gestioni.Versamenti;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.TD896
{
    /// <summary>
    /// No rules are registered, so every Disposizione896 passes validation; the rules for the
    /// parent send live in Invio896Validator.
    /// </summary>
    public class Disposizione896Validator : AbstractValidator<Disposizione896>
    {
        public Disposizione896Validator()
        {
        }
    }

    [ValidatorAttribute(typeof(Disposizione896Validator))]
    public class Disposizione896 : TrackedEntity<Guid>
    {
        public Disposizione896() : base() { }
        public Disposizione896(Session session) : base(session) { }

        #region properties

        private Invio896 _invio896;
        [Association("Invio896-Disposizione896"), DisplayName("Invio896")]
        public Invio896 Invio896
        {
            get { return _invio896; }
            set { SetPropertyValue("Invio896", ref _invio896, value); }
        }

        private Soggetto _soggetto;
        [Association("Soggetto-Disposizione896"), DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue("Soggetto", ref _soggetto, value); }
        }

        /// <summary>
        /// Codice is capped at 16 characters by its column size, as DescrizioneDelDebito is at
        /// 2200.
        /// </summary>
        private string _codice;
        [Size(16), DisplayName("Codice")]
        public string Codice
        {
            get { return _codice; }
            set { SetPropertyValue("Codice", ref _codice, value); }
        }

        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        private DateTime _dataScadenza;
        /// <summary>
        /// DataScadenza is stored through StripTimeConverter, so the persisted value is the
        /// converter's output rather than the raw DateTime assigned.
        /// </summary>
        [DisplayName("DataScadenza"), ValueConverter(typeof(StripTimeConverter))]
        public DateTime DataScadenza
        {
            get { return _dataScadenza; }
            set { SetPropertyValue("DataScadenza", ref _dataScadenza, value); }
        }

        private string _descrizioneDelDebito;
        [Size(2200), DisplayName("DescrizioneDelDebito")]
        public string DescrizioneDelDebito
        {
            get { return _descrizioneDelDebito; }
            set { SetPropertyValue("DescrizioneDelDebito", ref _descrizioneDelDebito, value); }
        }

        private Stato896 _stato;
        [DisplayName("Stato")]
        public Stato896 Stato
        {
            get { return _stato; }
            set { SetPropertyValue("Stato", ref _stato, value); }
        }

        /// <summary>
        /// Nullable, so DataEsito stays NULL until an outcome date is assigned.
        /// </summary>
        private DateTime? _dataEsito;
        [DisplayName("DataEsito")]
        public DateTime? DataEsito
        {
            get { return _dataEsito; }
            set { SetPropertyValue("DataEsito", ref _dataEsito, value); }
        }

        private decimal _importoMovimentoContabile;
        [DisplayName("ImportoMovimentoContabile")]
        public decimal ImportoMovimentoContabile
        {
            get { return _importoMovimentoContabile; }
            set { SetPropertyValue("ImportoMovimentoContabile", ref _importoMovimentoContabile, value); }
        }

        /// <summary>
        /// Installments are aggregated: saved and deleted with the disposizione, and deleted from
        /// the store when removed from this collection.
        /// </summary>
        [Aggregated, Association("Disposizione896-RataDisposizione896"), DeleteOnRemove]
        public XPCollection<RataDisposizione896> RateDisposizione
        {
            get { return GetCollection<RataDisposizione896>("RateDisposizione"); }
        }

        /// <summary>
        /// A plain association without Aggregated, so deleting a disposizione does not delete its
        /// Versamento objects; OnDeleting handles them instead.
        /// </summary>
        [Association("Disposizione896-Versamento")]
        public XPCollection<Versamento> Versamenti
        {
            get { return GetCollection<Versamento>("Versamenti"); }
        }

        #endregion properties

        #region override methods

        /// <summary>
        /// XPO calls AfterConstruction only for objects created in code, not for ones loaded from
        /// the store, so Preparato is set only on new disposizioni and never overwrites a loaded
        /// status.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Stato = Stato896.Preparato;
        }

        /// <summary>
        /// Since the Versamenti are not deleted with this object, RimuoviRelazione is applied to
        /// them first, and base.OnDeleting runs only after that step.
        /// </summary>
        protected override void OnDeleting()
        {
            RimuoviRelazione<Versamento>(Versamenti);
            base.OnDeleting();
        }
        #endregion override methods

    }
}
