/*
 * Stores a call center with a text identifier and a description, and owns two child collections
 * through XPO associations: operator logins and links to installations. Both collections are
 * aggregated, so in XPO deleting a call center also deletes its operators and installation links.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel.Commesse
{
    public class Callcenter : Entity<Guid>
    {
        public Callcenter() { }
        public Callcenter(Session session) : base(session) { }

        private string _identificativo;
        public string Identificativo
        {
            get { return _identificativo; }
            set { SetPropertyValue("Identificativo", ref _identificativo, value); }
        }

        string _descrizione;
        public string Descrizione
        {
            get { return _descrizione; }
            set { SetPropertyValue("Descrizione", ref _descrizione, value); }
        }

        /// <summary>
        /// The association name must match the one on OperatoreCallcenter.Callcenter, because XPO
        /// pairs the two ends of a relation by this string.
        /// </summary>
        [Association("Callcenter-OperatoreCallcenter"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<OperatoreCallcenter> Operatori { get { return GetCollection<OperatoreCallcenter>("Operatori"); } }


        /// <summary>
        /// Paired by name with InstallazioneCallcenter.Callcenter; each item here is a link row to
        /// one installation.
        /// </summary>
        [Association("Callcenter-InstallazioneCallcenter"), Aggregated]
        [DeleteOnRemove]
        public XPCollection<InstallazioneCallcenter> Installazioni { get { return GetCollection<InstallazioneCallcenter>("Installazioni"); } }
    }
}
