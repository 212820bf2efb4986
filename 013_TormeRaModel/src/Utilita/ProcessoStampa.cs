/*
 * Persistent ProcessoStampa record keyed by Guid that owns its recipients and reports through two
 * aggregated associations. Both child sets are deleted when items are removed from them. IdDoc
 * exposes the entity's own Id, while GetCartellaEsportazione and NomeFileConEstensione both return
 * string.Empty for every instance. The DisplayNameAttribute alias makes a bare [DisplayName] bind
 * to the System.ComponentModel attribute.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Model.Documenti;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;
using System.ComponentModel;
using DisplayNameAttribute = System.ComponentModel.DisplayNameAttribute;

namespace TormeRa.Model.Utilita
{
    /// <summary>
    /// Registered through the Validator attribute below; since it holds no rules, every
    /// ProcessoStampa passes validation.
    /// </summary>
    public class ProcessoStampaValidator : AbstractValidator<ProcessoStampa>
    {
        public ProcessoStampaValidator()
        {
        }
    }

    [Validator(typeof(ProcessoStampaValidator))]
    public class ProcessoStampa : ConvertedEntity<Guid>, IDocumentoArchivio, IDocumentoEsportabile
    {
        /// <summary>
        /// As a value type this field holds DateTime.MinValue until it is set, and that is the
        /// value stored for an unset date.
        /// </summary>
        DateTime _dataMemorizzazione;
        [DisplayName("DataMemorizzazione")]
        public DateTime DataMemorizzazione
        {
            get { return _dataMemorizzazione; }
            set { SetPropertyValue("DataMemorizzazione", ref _dataMemorizzazione, value); }
        }

        string _descrizioneProcessoStampa;
        [DisplayName("DescrizioneProcessoStampa")]
        [Size(400)]
        public string DescrizioneProcessoStampa
        {
            get { return _descrizioneProcessoStampa; }
            set { SetPropertyValue("DescrizioneProcessoStampa", ref _descrizioneProcessoStampa, value); }
        }

        Guid _idUtente;
        [DisplayName("IdUtente")]
        public Guid IdUtente
        {
            get { return _idUtente; }
            set { SetPropertyValue("IdUtente", ref _idUtente, value); }
        }

        Guid _bundleObjectId;
        [DisplayName("BundleObjectId")]
        public Guid BundleObjectId
        {
            get { return _bundleObjectId; }
            set { SetPropertyValue("BundleObjectId", ref _bundleObjectId, value); }
        }

        int _bundleObjectType;
        [DisplayName("BundleObjectType")]
        public int BundleObjectType
        {
            get { return _bundleObjectType; }
            set { SetPropertyValue("BundleObjectType", ref _bundleObjectType, value); }
        }

        string _titolo;
        [Size(400)]
        [DisplayName("Titolo")]
        public string Titolo
        {
            get { return _titolo; }
            set { SetPropertyValue("Titolo", ref _titolo, value); }
        }

        /// <summary>
        /// The association string must match ProcessoStampaDestinatario.ProcessoStampa. Aggregated
        /// with DeleteOnRemove, so removing a recipient from this collection deletes it.
        /// </summary>
        [Aggregated, Association("ProcessoStampa-ProcessoStampaDestinatario"), DeleteOnRemove]
        public XPCollection<ProcessoStampaDestinatario> Destinatari
        {
            get { return GetCollection<ProcessoStampaDestinatario>("Destinatari"); }
        }

        /// <summary>
        /// Same pattern for reports, paired with ProcessoStampaReport.ProcessoStampa. This
        /// collection has no SortCollection, so any ordering by Sort is left to the reader.
        /// </summary>
        [Aggregated, Association("ProcessoStampa-ProcessoStampaReport"), DeleteOnRemove]
        public XPCollection<ProcessoStampaReport> Reports
        {
            get { return GetCollection<ProcessoStampaReport>("Reports"); }
        }

        public ProcessoStampa() { }
        public ProcessoStampa(Session session) : base(session) { }

        /// <summary>
        /// Exposes the entity's own Guid Id under the name IdDoc.
        /// </summary>
        public Guid IdDoc => base.Id;

        public String GetCartellaEsportazione()
        {
            return string.Empty;
        }

        public string NomeFileConEstensione => string.Empty;
    }
}
