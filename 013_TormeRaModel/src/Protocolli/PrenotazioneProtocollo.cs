/*
 * Defines a persistent XPO entity that records one reservation as a Studio reference plus Anno,
 * Numero, Utente and DataPrenotazione, with a Guid key that comes from TrackedEntity. Every setter
 * goes through SetPropertyValue, so each change is reported to XPO's change tracking. The class
 * computes and checks no value itself.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using TormeRa.Model.Studi;
using TormeRa.Model.Condomini;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Movimenti;
using TormeRa.Model.Gestioni;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Protocolli
{
    public class PrenotazioneProtocolloValidator : AbstractValidator<PrenotazioneProtocollo>
    {
        public PrenotazioneProtocolloValidator()
        {
        }
    }

    /// <summary>
    /// The attribute links the entity to PrenotazioneProtocolloValidator for FluentValidation's
    /// attribute-based validator lookup, so rules placed in that constructor apply whenever the
    /// entity is validated through that lookup.
    /// </summary>
    [Validator(typeof(PrenotazioneProtocolloValidator))]
    public class PrenotazioneProtocollo : TrackedEntity<Guid>
    {
        public PrenotazioneProtocollo() { }
        public PrenotazioneProtocollo(Session session) : base(session) { }

        #region Proprietà persistenti
        private StudioAmministratori _studio;
        /// <summary>
        /// XPO pairs the two ends of a relation by this association name, so the matching property
        /// in StudioAmministratori must carry exactly the same string.
        /// </summary>
        [Association("StudioAmministratori-PrenotazioneProtocollo")]
        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }

        private int _anno;
        [DisplayName("Anno")]
        public int Anno
        {
            get { return _anno; }
            set { SetPropertyValue(nameof(Anno), ref _anno, value); }
        }

        private int _numero;
        [DisplayName("Numero")]
        public int Numero
        {
            get { return _numero; }
            set { SetPropertyValue(nameof(Numero), ref _numero, value); }
        }

        private string _utente;
        /// <summary>
        /// Size(100) limits the stored Utente column to 100 characters.
        /// </summary>
        [Size(100)]
        [DisplayName("Utente")]
        public string Utente
        {
            get { return _utente; }
            set { SetPropertyValue(nameof(Utente), ref _utente, value); }
        }

        private DateTime _dataPrenotazione;
        [DisplayName("DataPrenotazione")]
        public DateTime DataPrenotazione
        {
            get { return _dataPrenotazione; }
            set { SetPropertyValue(nameof(DataPrenotazione), ref _dataPrenotazione, value); }
        }
        #endregion
    }
}
