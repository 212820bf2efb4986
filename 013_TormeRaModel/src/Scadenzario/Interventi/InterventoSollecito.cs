/*
 * Reminder record about an Intervento: the date, the Soggetto and the Fornitore involved, and an
 * unlimited message text. Each reference is a named XPO association with its own collection on the
 * referenced type. Every setter goes through SetPropertyValue, so the session tracks changes. The
 * attribute binds the class to InterventoSollecitoValidator.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    [Validator(typeof(InterventoSollecitoValidator))]
    public class InterventoSollecito : TrackedEntity<Guid>
    {
        #region fields
        private Intervento _intervento;
        private DateTime _data;
        private Soggetto _soggetto;
        private Fornitore _fornitore;
        private String _messaggio;

        #endregion

        #region con-de*structor
        public InterventoSollecito() { }
        public InterventoSollecito(Session session) : base(session) { }
        #endregion

        #region props

        [Association("Intervento-InterventoSollecito")]
        [DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }

        [System.ComponentModel.DisplayName("Data")]
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }
        
        /// <summary>
        /// Soggetto and Fornitore are separate associations, so a reminder can refer to either,
        /// both or neither; nothing here requires them.
        /// </summary>
        [Association("Soggetto-InterventoSollecito")]
        [DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }
        
        [Association("Fornitore-InterventoSollecito")]
        [DisplayName("Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set { SetPropertyValue(nameof(Fornitore), ref _fornitore, value); }
        }
        
        /// <summary>
        /// Unlimited size gives a large text column for the message, with no length cap.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("Messaggio")]
        public String Messaggio
        {
            get { return _messaggio; }
            set { SetPropertyValue(nameof(Messaggio), ref _messaggio, value); }
        }
        #endregion
    }
    
    public class InterventoSollecitoValidator : AbstractValidator<InterventoSollecito>
    {
        public InterventoSollecitoValidator()
        {
        }
    }
}
