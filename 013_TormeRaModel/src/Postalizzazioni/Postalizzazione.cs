/*
 * Persists one Postalizzazione record through XPO, linked to a StudioAmministratori and a
 * Condominio, and owns a collection of PostalizzazioneDettaglio rows. Each setter goes through
 * SetPropertyValue, so the session sees every change. A newly created record gets its state and
 * timestamp in AfterConstruction. Records loaded from the database keep their stored values.
 * Detail rows join through the association name that PostalizzazioneDettaglio.Postalizzazione
 * shares.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Postalizzazioni
{
    public class Postalizzazione : TrackedEntity<Guid>
    {
        Studi.StudioAmministratori _studio;
        /// <summary>
        /// XPO pairs this reference with the collection on the other type that carries the same
        /// association name, so the string must match exactly on both ends.
        /// </summary>
        [DisplayName("Studio")]
        [Association("StudioAmministratori-Postalizzazione")]
        public Studi.StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }

        Condomini.Condominio _condominio;
        [DisplayName("Condominio")]
        [Association("Condominio-Postalizzazione")]
        public Condomini.Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue(nameof(Condominio), ref _condominio, value); }
        }

        DateTime _data;
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }

        string _postalizzatore;
        /// <summary>
        /// Size sets the column length; longer strings do not fit the column.
        /// </summary>
        [Size(200)]
        public string Postalizzatore
        {
            get { return _postalizzatore; }
            set { SetPropertyValue(nameof(Postalizzatore), ref _postalizzatore, value); }
        }

        Guid _idInvio;
        public Guid IdInvio
        {
            get { return _idInvio; }
            set { SetPropertyValue(nameof(IdInvio), ref _idInvio, value); }
        }

        StatoPostalizzazione _stato;
        public StatoPostalizzazione Stato
        {
            get { return _stato; }
            set { SetPropertyValue(nameof(Stato), ref _stato, value); }
        }

        string _numeroFattura;
        [Size(50), DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value); }
        }

        DateTime _dataFattura;
        /// <summary>
        /// Values pass through StripTimeConverter between the property and storage; if never set
        /// the field stays at DateTime.MinValue.
        /// </summary>
        [DisplayName("DataFattura")]
        [ValueConverter(typeof(TormeRa.Common.ValueConverters.StripTimeConverter))]
        public DateTime DataFattura
        {
            get { return _dataFattura; }
            set { SetPropertyValue(nameof(DataFattura), ref _dataFattura, value); }
        }

        public Postalizzazione()
        { }

        public Postalizzazione(Session session) : base(session)
        { }

        /// <summary>
        /// XPO calls AfterConstruction only for new objects, not for loaded ones, so a fresh record
        /// starts as Inviata with the local current time; callers may overwrite both afterwards.
        /// </summary>
        public override void AfterConstruction()
        {
            Stato = StatoPostalizzazione.Inviata;
            Data = DateTime.Now;
            base.AfterConstruction();
        }

        /// <summary>
        /// Aggregated makes XPO delete these detail rows together with this record.
        /// </summary>
        [Association("Postalizzazione-PostalizzazioneDettaglio"), Aggregated]
        public XPCollection<PostalizzazioneDettaglio> Dettagli { get { return GetCollection<PostalizzazioneDettaglio>(nameof(Dettagli)); } }

    }
}
