/*
 * A dated free-text note attached to a Gestione, checked by RegistroNoteValidator and built on
 * TrackedEntity.
 */
using System;
using DevExpress.Xpo;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using System.ComponentModel.DataAnnotations;
using TormeRa.Common;
using FluentValidation.Attributes;
using ValidationResult = FluentValidation.Results.ValidationResult;

namespace TormeRa.Model.Gestioni
{
    [FluentValidation.Attributes.Validator(typeof(RegistroNoteValidator))]
    public class RegistroNote : TrackedEntity<Guid>
    {
        public RegistroNote() { }
        public RegistroNote(Session session): base(session){ }

        Gestione _gestione;

        [Association("Gestione-RegistroNote")]
        [DisplayName("Gestione")]
        public Gestione Gestione
        {
            get { return _gestione; }
            set { SetPropertyValue(nameof(Gestione), ref _gestione, value); }
        }

        /// <summary>
        /// Stored as given, with the time of day kept, since no StripTimeConverter is applied here
        /// as it is on SegmentoPeriodo dates.
        /// </summary>
        DateTime _data;
        [DisplayName("Data")]
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }

        /// <summary>
        /// Size(-1) maps to an unlimited-length column, unlike the 50-character Descrizione of
        /// PeriodoGestione.
        /// </summary>
        string _note;
        [DisplayName("Note")]
        [Size(-1)]
        public string Note
        {
            get { return _note; }
            set { SetPropertyValue(nameof(Note), ref _note, value); }
        }

    }
}
