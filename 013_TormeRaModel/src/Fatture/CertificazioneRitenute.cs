/*
 * Persistent XPO record tying one Condominio and one Fornitore to a year, a generation date, an
 * optional send date and two decimal totals, checked by CertificazioneRitenuteValidator through
 * the Validator attribute. Every setter goes through SetPropertyValue, so the session sees each
 * change and saves it on commit; the Session constructor attaches the object to a given unit of
 * work.
 */
using System;
using DevExpress.Xpo;
using System.ComponentModel;
using DevExpress.Xpo.Metadata;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Model.Condomini;
using TormeRa.Model.Anagrafiche;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Fatture
{
    [Validator(typeof(CertificazioneRitenuteValidator))]
    public class CertificazioneRitenute : TormeRa.Common.TrackedEntity<Guid>
    {
        public CertificazioneRitenute() {}
        public CertificazioneRitenute(Session session) : base(session) { }

        #region Relazioni

        private Condominio _condominio;
        /// <summary>
        /// The association name has to match the one on the collection end in Condominio for XPO to
        /// pair the two sides; Fornitore below follows the same rule with its own association name.
        /// </summary>
        [Association("Condominio-CertificazioneRitenute")]
        [DisplayName("Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        private Fornitore _fornitore;
        [Association("Fornitore-CertificazioneRitenute")]
        [DisplayName("Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue("Fornitore", ref _fornitore, value); }
        }
        #endregion
        #region Attributi

        private int _anno;
        [DisplayName("Anno")]
        public int Anno
        {
            get { return _anno; }
            set { SetPropertyValue("Anno", ref _anno, value); }
        }

        private DateTime _dataGenerazione;
        [DisplayName("DataGenerazione")]
        public DateTime DataGenerazione
        {
            get { return _dataGenerazione; }
            set { SetPropertyValue("DataGenerazione", ref _dataGenerazione, value); }
        }

        /// <summary>
        /// Nullable, so a record can be saved with no send date, whereas DataGenerazione is a plain
        /// DateTime that holds DateTime.MinValue until it is set.
        /// </summary>
        private DateTime? _dataInvio;
        [DisplayName("DataInvio")]
        public DateTime? DataInvio
        {
            get { return _dataInvio; }
            set { SetPropertyValue("DataInvio", ref _dataInvio, value); }
        }

        private decimal _totaleScadenze;
        [DisplayName("TotaleScadenze")]
        public decimal TotaleScadenze
        {
            get { return _totaleScadenze; }
            set { SetPropertyValue("TotaleScadenze", ref _totaleScadenze, value); }
        }

        private decimal _totaleRitenute;
        [DisplayName("TotaleRitenute")]
        public decimal TotaleRitenute
        {
            get { return _totaleRitenute; }
            set { SetPropertyValue("TotaleRitenute", ref _totaleRitenute, value); }
        }

        #endregion // Attributi
    }
}
