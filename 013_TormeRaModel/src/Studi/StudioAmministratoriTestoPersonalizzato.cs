/*
 * Persistent free-text entry belonging to a StudioAmministratori, keyed by a short Identificativo;
 * unlike its sibling entities it carries no Validator attribute.
 */
using TormeRa.Common;
using TormeRa.Common.Validation;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{
    public class StudioAmministratoriTestoPersonalizzato : TrackedEntity<Guid>
    {

        private StudioAmministratori _studio;
        private string _identificativo;
        private string _testo;

        public StudioAmministratoriTestoPersonalizzato() : base()
        {

        }

        public StudioAmministratoriTestoPersonalizzato(Session session) : base(session)
        {
        }

        [Association("StudioAmministratori-StudioAmministratoriTestoPersonalizzato")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }

        /// <summary>
        /// XPO limits this column to 36 characters.
        /// </summary>
        [Size(36)]
        public string Identificativo
        {
            get { return _identificativo; }
            set { SetPropertyValue(nameof(Identificativo), ref _identificativo, value); }
        }


        /// <summary>
        /// Size(-1) asks XPO for an unlimited-length column, so long texts are not cut to a fixed
        /// size.
        /// </summary>
        [Size(-1)]
        public string Testo
        {
            get { return _testo; }
            set { SetPropertyValue(nameof(Testo), ref _testo, value); }
        }
    }
}
