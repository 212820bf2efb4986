/*
 * Stores one detail row of a Postalizzazione: a TipoInvio label of up to 200 characters and an
 * integer Conteggio. The row is tied to its parent through the shared association name and is
 * deleted with the parent through the parent's aggregated Dettagli collection.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using System;

namespace TormeRa.Model.Postalizzazioni
{
    public class PostalizzazioneDettaglio : TrackedEntity<Guid>
    {
        Postalizzazione _postalizzazione;
        [Association("Postalizzazione-PostalizzazioneDettaglio")]
        public Postalizzazione Postalizzazione
        {
            get { return _postalizzazione; }
            set { SetPropertyValue(nameof(Postalizzazione), ref _postalizzazione, value); }
        }

        string _tipoInvio;
        [Size(200)]
        public string TipoInvio
        {
            get { return _tipoInvio; }
            set { SetPropertyValue(nameof(TipoInvio), ref _tipoInvio, value); }
        }

        int _conteggio;
        /// <summary>
        /// No range check here, so zero or negative counts are stored as given.
        /// </summary>
        public int Conteggio
        {
            get { return _conteggio; }
            set { SetPropertyValue(nameof(Conteggio), ref _conteggio, value); }
        }

        public PostalizzazioneDettaglio()
        { }

        public PostalizzazioneDettaglio(Session session) : base(session)
        { }
    }
}
