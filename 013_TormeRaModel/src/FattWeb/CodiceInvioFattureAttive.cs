/*
 * Persists, in table CHA_CodiceInvioFattureAttive, a code string tied to one XMLFattureAttive
 * record together with a boolean status. Its validator declares no rules, so any instance
 * validates, including one with a null code or no XML record.
 */
#region

using System;
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

#endregion

namespace TormeRa.Model.FattWeb
{
    public class CodiceInvioFattureAttiveValidator : AbstractValidator<CodiceInvioFattureAttive>
    {
        public CodiceInvioFattureAttiveValidator()
        {

        }
    }

    [Validator(typeof(CodiceInvioFattureAttiveValidator))]
    [Persistent("CHA_CodiceInvioFattureAttive")]
    public class CodiceInvioFattureAttive : TrackedEntity<Guid>
    {
        private string _codiceInvio;
        [DisplayName("CodiceInvio")]
        public string CodiceInvio { get => _codiceInvio; set => SetPropertyValue("CodiceInvio", ref _codiceInvio, value); }

        private XMLFattureAttive _xmlFattureAttive;
        [DisplayName("XmlFattureAttive")]
        public XMLFattureAttive XmlFattureAttive { get => _xmlFattureAttive; set => SetPropertyValue("XmlFattureAttive", ref _xmlFattureAttive, value); }

        /// <summary>
        /// Status defaults to false until set, and because it has only two states it cannot record
        /// that no outcome is known yet.
        /// </summary>
        private bool _status;
        [DisplayName("Status")]
        public bool Status { get => _status; set => SetPropertyValue("Status", ref _status, value); }

        public string GuidKey => Id.ToString();

        public CodiceInvioFattureAttive()
        { }
        public CodiceInvioFattureAttive(Session session)
            : base(session)
        { }
    }
}
