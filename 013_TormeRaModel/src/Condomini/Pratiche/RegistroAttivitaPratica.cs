/*
 * Stores one dated activity entry of a Pratica, with a short reference and a free-length
 * description. Pratica aggregates these entries, so deleting the case deletes them too. Removing
 * an entry from its RegistroAttivitaPratica collection also deletes it.
 */
using System;
using System.ComponentModel;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.Condomini.Pratiche
{
    public class RegistroAttivitaPraticaValidator : AbstractValidator<RegistroAttivitaPratica>
    {
    }

    [Validator(typeof(RegistroAttivitaPraticaValidator))]
    public class RegistroAttivitaPratica : TrackedEntity<Guid>
    {
        Pratica _pratica;
        DateTime _data;
        string _riferimento;
        string _descrizione;

        #region Constructor

        public RegistroAttivitaPratica() { }
        public RegistroAttivitaPratica(Session session) : base(session) { }

        #endregion

        #region Properties
 
        /// <summary>
        /// Both DevExpress.Xpo and System.ComponentModel are imported and each defines a
        /// DisplayName attribute, so each use is written with its full namespace to avoid
        /// ambiguity.
        /// </summary>
        [DevExpress.Xpo.DisplayName("Pratica")]
        [Association("Pratica-RegistroAttivitaPratica")]
        public Pratica Pratica
        {
            get { return _pratica; }
            set { SetPropertyValue(nameof(Pratica), ref _pratica, value); }
        }

        [System.ComponentModel.DisplayName("Data")]
        public DateTime Data
        {
            get { return _data; }
            set { SetPropertyValue(nameof(Data), ref _data, value); }
        }

        /// <summary>
        /// Riferimento is capped at 400 characters.
        /// </summary>
        [Size(400)]
        [System.ComponentModel.DisplayName("Riferimento")]
        public string Riferimento
        {
            get { return _riferimento; }
            set { SetPropertyValue(nameof(Riferimento), ref _riferimento, value); }
        }

        /// <summary>
        /// SizeAttribute.Unlimited maps the description to an unbounded text column, so entries
        /// have no length cap.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [System.ComponentModel.DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue(nameof(Descrizione), ref _descrizione, value); }
        }
        #endregion
    }
}
