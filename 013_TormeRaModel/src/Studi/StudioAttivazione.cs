/*
 * Persistent record of an activation date for one StudioAmministratori, validated by
 * StudioAttivazioneValidator through the Validator attribute.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Studi
{
    [Validator(typeof(StudioAttivazioneValidator))]
    public class StudioAttivazione : TrackedEntity<Guid>
    {
        private StudioAmministratori _studio;
        private DateTime _DataAttivazione;

        public StudioAttivazione() : base()
        {

        }
        public StudioAttivazione(Session session) : base(session)
        {

        }
        [Association("StudioAmministratori-StudioAttivazione")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set { SetPropertyValue(nameof(Studio), ref _studio, value); }
        }

        /// <summary>
        /// DateTime is a value type, so a row whose date was never set holds DateTime.MinValue; the
        /// validator does not check this field.
        /// </summary>
        [DisplayName("DataAttivazione")]
        public DateTime DataAttivazione
        {
            get { return _DataAttivazione; }
            set { SetPropertyValue(nameof(DataAttivazione), ref _DataAttivazione, value); }
        }
    }
}
