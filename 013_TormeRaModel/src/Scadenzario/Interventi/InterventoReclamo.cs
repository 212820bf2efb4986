/*
 * Complaint record about an Intervento: when it was made, which Soggetto made it, the message
 * text, and a collection of attached files. The message column is unlimited in length. The
 * attachments are aggregated under the complaint, so XPO saves and deletes them together with it.
 * Removing one from Allegati deletes that attachment rather than just unlinking it. The attribute
 * binds the class to InterventoReclamoValidator.
 */
using System;
using TormeRa.Common.Attributes;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Documenti;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Scadenzario.Interventi
{
    [Validator(typeof(InterventoReclamoValidator))]
    public class InterventoReclamo : TrackedEntity<Guid>
    {
        #region fields
        private Intervento _intervento;
        private DateTime _data;
        private Soggetto _soggetto;
        private String _messaggio;
        #endregion

        #region con-de*structor
        public InterventoReclamo() { }
        public InterventoReclamo(Session session) : base(session) { }
        #endregion

        #region props

        [Association("Intervento-InterventoReclamo")]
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
        
        [Association("Soggetto-InterventoReclamo")]
        [DisplayName("Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set { SetPropertyValue(nameof(Soggetto), ref _soggetto, value); }
        }
        
        /// <summary>
        /// Unlimited size maps to a large text column, so long messages are not truncated.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("Messaggio")]
        public String Messaggio
        {
            get { return _messaggio; }
            set { SetPropertyValue(nameof(Messaggio), ref _messaggio, value); }
        }
        #endregion

        [DeleteOnRemove]
        [Aggregated]
        [Association("InterventoReclamo-AllegatoReclamo")]
        public XPCollection<AllegatoReclamo> Allegati
        {
            // GetCollection returns the XPCollection for the named association, loading the linked
            // AllegatoReclamo rows on demand.
            get { return GetCollection<AllegatoReclamo>(nameof(Allegati)); }
        }
    }
    
    public class InterventoReclamoValidator : AbstractValidator<InterventoReclamo>
    {
        public InterventoReclamoValidator()
        {
        }
    }
}
