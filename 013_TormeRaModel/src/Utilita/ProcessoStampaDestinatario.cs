/*
 * Persistent recipient row of a ProcessoStampa, on the many side of the
 * ProcessoStampa-ProcessoStampaDestinatario association. Besides the TipoDestinatario text and the
 * IdDestinataro Guid, it keeps a list of report ids. That list is stored in one unlimited-size
 * column through GuidValueConverter, and the empty validator accepts every instance.
 */
using TormeRa.Common;
using TormeRa.Common.ValueConverters;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Utilita
{
    public class ProcessoStampaDestinatarioValidator : AbstractValidator<ProcessoStampaDestinatario>
    {
        public ProcessoStampaDestinatarioValidator()
        {
        }
    }

    [Validator(typeof(ProcessoStampaDestinatarioValidator))]
    public class ProcessoStampaDestinatario : ConvertedEntity<Guid>
    {
        ProcessoStampa _processoStampa;
        /// <summary>
        /// The association string must equal the one on ProcessoStampa.Destinatari, or XPO cannot
        /// pair the two ends.
        /// </summary>
        [Association("ProcessoStampa-ProcessoStampaDestinatario"), DevExpress.Xpo.DisplayName("ProcessoStampa")]
        public ProcessoStampa ProcessoStampa
        {
            get { return _processoStampa; }
            set { SetPropertyValue("ProcessoStampa", ref _processoStampa, value); }
        }

        string _tipoDestinatario;
        [DisplayName("TipoDestinatario")]
        [Size(400)]
        public string TipoDestinatario
        {
            get { return _tipoDestinatario; }
            set { SetPropertyValue("TipoDestinatario", ref _tipoDestinatario, value); }
        }

        Guid _idDestinataro;
        [DisplayName("IdDestinataro")]
        public Guid IdDestinataro
        {
            get { return _idDestinataro; }
            set { SetPropertyValue("IdDestinataro", ref _idDestinataro, value); }
        }

        List<Guid> _idReports;
        [DisplayName("IdReports")]        
        [Size(-1)]
        [ValueConverter(typeof(GuidValueConverter))]
        public List<Guid> IdReports
        {
            get { return _idReports; }
            set { SetPropertyValue("IdReports", ref _idReports, value); }
        }
        public ProcessoStampaDestinatario() { }
        public ProcessoStampaDestinatario(Session session) : base(session) { }
    }
}
