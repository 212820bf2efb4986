/*
 * Stores one operator's username and password for a call center; the setters only record each
 * value through XPO change tracking.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using System;

namespace TormeRa.ConfigModel.Commesse
{
    public class OperatoreCallcenter : Entity<Guid>
    {
        public OperatoreCallcenter() { }
        public OperatoreCallcenter(Session session) : base(session) { }


        Callcenter _callcenter;
        /// <summary>
        /// Reference end of Callcenter.Operatori; because that collection is aggregated, the
        /// operator is deleted along with its call center.
        /// </summary>
        [Association("Callcenter-OperatoreCallcenter")]
        public Callcenter Callcenter
        {
            get { return _callcenter; }
            set { SetPropertyValue<Callcenter>("Callcenter", ref _callcenter, value); }
        }

        string _username;
        public string Username
        {
            get { return _username; }
            set { SetPropertyValue("Username", ref _username, value); }
        }

        string _password;
        public string Password
        {
            get { return _password; }
            set { SetPropertyValue("Password", ref _password, value); }
        }
    }
}
