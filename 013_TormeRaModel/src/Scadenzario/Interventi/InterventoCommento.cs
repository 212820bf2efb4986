/*
 * Persists a comment on an Intervento with date, inserting identifier, reference text, unlimited
 * body, visibility and owned attachments. The attached validator registers no rules, so validation
 * never rejects a comment. Attachments are both aggregated and DeleteOnRemove: they are deleted
 * with the comment and also when removed from the Allegati collection.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System;
using System.ComponentModel;
using DevExpress.Xpo.Metadata;
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Attributes;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Model.Documenti;

namespace TormeRa.Model.Scadenzario.Interventi
{
    public class InterventoCommentoValidator : AbstractValidator<InterventoCommento>
    {
        public InterventoCommentoValidator()
        {
        }
    }

    [Validator(typeof(InterventoCommentoValidator))]
    public class InterventoCommento : TrackedEntity<Guid>
    {
        Intervento _intervento;
        /// <summary>
        /// XPO pairs this reference with the collection on Intervento that carries the same
        /// association name.
        /// </summary>
        [Association("Intervento-InterventoCommento")]
        [DevExpress.Xpo.DisplayName("Intervento")]
        public Intervento Intervento
        {
            get { return _intervento; }
            set { SetPropertyValue(nameof(Intervento), ref _intervento, value); }
        }

        DateTime _data;
        [System.ComponentModel.DisplayName("Data")]
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }

        Guid _idInserimento;
        /// <summary>
        /// Guid.Empty until assigned; the constructors do not set it.
        /// </summary>
        [System.ComponentModel.DisplayName("IdInserimento")]
        public Guid IdInserimento
        {
            get { return _idInserimento; }
            set { SetPropertyValue(nameof(IdInserimento), ref _idInserimento, value); }
        }

        string _riferimento;
        [System.ComponentModel.DisplayName("Riferimento")]
        [Size(400)]
        public string Riferimento
        {
            get { return _riferimento; }
            set { SetPropertyValue(nameof(Riferimento), ref _riferimento, value); }
        }

        string _testo;
        [System.ComponentModel.DisplayName("Testo")]
        [Size(SizeAttribute.Unlimited)]
        public string Testo
        {
            get { return _testo; }
            set { SetPropertyValue(nameof(Testo), ref _testo, value); }
        }

        VisibilitaOggettoIntervento _visibilita;
        public VisibilitaOggettoIntervento Visibilita
        {
            get { return _visibilita; }
            set { SetPropertyValue(nameof(Visibilita), ref _visibilita, value); }
        }

        public InterventoCommento()
        { }

        public InterventoCommento(Session session) : base(session)
        { }

        [Association("InterventoCommento-AllegatoCommento"), Aggregated, DeleteOnRemove]
        public XPCollection<AllegatoCommento> Allegati { get { return GetCollection<AllegatoCommento>(nameof(Allegati)); } }

        /// <summary>
        /// Reading Count goes through the Allegati collection, so the first access loads the
        /// attachments through the session.
        /// </summary>
        public int AllegatiNumber { get { return Allegati.Count; } }
    }
}
