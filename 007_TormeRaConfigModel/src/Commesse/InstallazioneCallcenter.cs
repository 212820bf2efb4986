/*
 * Link entity joining one call center to one installation, so that a call center can serve many
 * installations and an installation many call centers.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel.Commesse
{
    public class InstallazioneCallcenter : Entity<Guid>
    {
        public InstallazioneCallcenter() { }
        public InstallazioneCallcenter(Session session) : base(session) { }

        Callcenter _callcenter;
        /// <summary>
        /// Reference end of Callcenter.Installazioni; the shared association name ties the two
        /// together.
        /// </summary>
        [Association("Callcenter-InstallazioneCallcenter")]
        public Callcenter Callcenter
        {
            get { return _callcenter; }
            set { SetPropertyValue<Callcenter>("Callcenter", ref _callcenter, value); }
        }

        Installazione _installazione;
        /// <summary>
        /// The association name must match the one declared on the Installazione side.
        /// </summary>
        [Association("Installazione-InstallazioneCallcenter")]
        public Installazione Installazione
        {
            get { return _installazione; }
            set { SetPropertyValue<Installazione>("Installazione", ref _installazione, value); }
        }
    }
}
