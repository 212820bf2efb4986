/*
 * Persistent report entry of a ProcessoStampa, on the many side of the
 * ProcessoStampa-ProcessoStampaReport association. It stores ReportId, InstanceId, a Titolo, an
 * integer Sort and two flags, IsShared and AddToDestinatariAggiuntivi. It has no logic of its own,
 * and its empty validator lets every instance pass.
 */
using TormeRa.Common;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Utilita
{
    public class ProcessoStampaReportValidator : AbstractValidator<ProcessoStampaReport>
    {
        public ProcessoStampaReportValidator()
        {
        }
    }

    [Validator(typeof(ProcessoStampaReportValidator))]
    public class ProcessoStampaReport : ConvertedEntity<Guid>
    {
        ProcessoStampa _processoStampa;
        /// <summary>
        /// Must use the same association string as ProcessoStampa.Reports. Because that side is
        /// aggregated with DeleteOnRemove, removing this row from Reports deletes it.
        /// </summary>
        [Association("ProcessoStampa-ProcessoStampaReport"), DevExpress.Xpo.DisplayName("ProcessoStampa")]
        public ProcessoStampa ProcessoStampa
        {
            get { return _processoStampa; }
            set { SetPropertyValue("ProcessoStampa", ref _processoStampa, value); }
        }

        bool _isShared;
        [DisplayName("IsShared")]
        public bool IsShared
        {
            get { return _isShared; }
            set { SetPropertyValue("IsShared", ref _isShared, value); }
        }

        Guid _instanceId;
        [DisplayName("InstanceId")]
        public Guid InstanceId
        {
            get { return _instanceId; }
            set { SetPropertyValue("InstanceId", ref _instanceId, value); }
        }        

        Guid _reportId;
        [DisplayName("ReportId")]
        public Guid ReportId
        {
            get { return _reportId; }
            set { SetPropertyValue("ReportId", ref _reportId, value); }
        }

        /// <summary>
        /// Sort defaults to 0, so reports added without a value tie. ProcessoStampa.Reports applies
        /// no sort, so readers must order by this field themselves.
        /// </summary>
        int _sort;
        [DisplayName("Sort")]
        public int Sort
        {
            get { return _sort; }
            set { SetPropertyValue("Sort", ref _sort, value); }
        }

        string _titolo;
        [DisplayName("Titolo")]
        [Size(400)]
        public string Titolo
        {
            get { return _titolo; }
            set { SetPropertyValue("Titolo", ref _titolo, value); }
        }

        /// <summary>
        /// Like IsShared, this flag is false whenever it has never been set.
        /// </summary>
        bool _addToDestinatariAggiuntivi;
        [DisplayName("AddToDestinatariAggiuntivi")]
        public bool AddToDestinatariAggiuntivi
        {
            get { return _addToDestinatariAggiuntivi; }
            set { SetPropertyValue("AddToDestinatariAggiuntivi", ref _addToDestinatariAggiuntivi, value); }
        }

        public ProcessoStampaReport() { }
        public ProcessoStampaReport(Session session) : base(session) { }
    }
}
