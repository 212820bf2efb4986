/*
 * Records a payment reminder for receivables as a persisted XPO record: the studio, the subject
 * and condominium concerned, the reminder type, an identifying number, the reminder, dispatch and
 * collection dates, how many due items it covers, a description, a numeric state, a total amount
 * and a reminder count. Each setter stores through SetPropertyValue and raises the change under
 * the name passed to it, so the Session tracks the edit. Neither constructor assigns defaults, so
 * counts, state and total start at 0 and dates start at null.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// Persistent sets the table name CHA_SollecitoPagamentiAttivi;
    /// SollecitoPagamentiAttiviValidator, declared below, is attached through the Validator
    /// attribute.
    /// </summary>
    [Validator(typeof(SollecitoPagamentiAttiviValidator))]
    [Persistent("CHA_SollecitoPagamentiAttivi")]
    public class SollecitoPagamentiAttivi :TrackedEntity<Guid>
    {
        /// <summary>
        /// Backs the StudioAmministratori property; the field is named differently, but the change
        /// notification uses the property's name.
        /// </summary>
        private StudioAmministratori _studio;
        private Soggetto _soggetto;
        private TipoSollecito _tipoSollecito;
        private Condominio _condominio;
        private string _numeroidentificativosollecito;
        private DateTime? _dataSollecito;
        private DateTime? _dataInvioSollecito;
        private int _numeroscadenzesollecitate;
        private string _descrizione;
        /// <summary>
        /// State is a plain int rather than an enum, so nothing in this class limits which values
        /// it may take.
        /// </summary>
        private int _stato;
        private DateTime? _dataIncasso;
        private decimal _importototale;
        private int _nSolleciti;
        public SollecitoPagamentiAttivi()
        {

        }

        /// <summary>
        /// Passes the Session to the base entity and, like the parameterless constructor, assigns
        /// nothing.
        /// </summary>
        public SollecitoPagamentiAttivi(Session session) : base(session)
        {
        }

        [DisplayName(@"StudioAmministratori")]
        public StudioAmministratori StudioAmministratori
        {
            get { return _studio; }
            set
            {
                StudioAmministratori oldValue = _studio;
                SetPropertyValue("StudioAmministratori", ref _studio, value);
            }
        }

        [DisplayName(@"Soggetto")]
        public Soggetto Soggetto
        {
            get { return _soggetto; }
            set
            {
                Soggetto oldValue = _soggetto;
                SetPropertyValue("Soggetto", ref _soggetto, value);
            }
        }

        [DisplayName(@"TipoSollecito")]
        public TipoSollecito TipoSollecito
        {
            get { return _tipoSollecito; }
            set
            {
                TipoSollecito oldValue = _tipoSollecito;
                SetPropertyValue("TipoSollecito", ref _tipoSollecito, value);
            }
        }
        [DisplayName(@"Condominio")]
        public Condominio Condominio
        {
            get { return _condominio; }
            set
            {
                Condominio oldValue = _condominio;
                SetPropertyValue("Condominio", ref _condominio, value);
            }
        }
        [DisplayName(@"NumeroIdentificativoSollecito")]
        public string NumeroIdentificativoSollecito
        {
            get { return _numeroidentificativosollecito; }
            set
            {
                string oldValue = _numeroidentificativosollecito;
                SetPropertyValue(nameof(NumeroIdentificativoSollecito), ref _numeroidentificativosollecito, value);
            }
        }
        [DisplayName(@"DataSollecito")]
        public DateTime? DataSollecito
        {
            get { return _dataSollecito; }
            set
            {
                DateTime? oldValue = _dataSollecito;
                SetPropertyValue(nameof(DataSollecito), ref _dataSollecito, value);
            }
        }
        [DisplayName(@"DataInvioSollecito")]
        public DateTime? DataInvioSollecito
        {
            get { return _dataInvioSollecito; }
            set
            {
                DateTime? oldValue = _dataInvioSollecito;
                SetPropertyValue(nameof(DataInvioSollecito), ref _dataInvioSollecito, value);
            }
        }
        [DisplayName(@"NumeroScadenzeSollecitate")]
        public int NumeroScadenzeSollecitate
        {
            get { return _numeroscadenzesollecitate; }
            set
            {
                int oldValue = _numeroscadenzesollecitate;
                SetPropertyValue(nameof(NumeroScadenzeSollecitate), ref _numeroscadenzesollecitate, value);
            }
        }
        [DisplayName(@"Desrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                string oldValue = _descrizione;
                SetPropertyValue(nameof(Descrizione), ref _descrizione, value);
            }
        }
        [DisplayName(@"Stato")]
        public int Stato
        {
            get { return _stato; }
            set
            {
                int oldValue = _stato;
                SetPropertyValue(nameof(Stato), ref _stato, value);
            }
        }
        [DisplayName(@"DataIncasso")]
        public DateTime? DataIncasso
        {
            get { return _dataIncasso; }
            set
            {
                DateTime? oldValue = _dataIncasso;
                SetPropertyValue(nameof(DataIncasso), ref _dataIncasso, value);
            }
        }
        [DisplayName(@"ImportoTotale")]
        public decimal ImportoTotale
        {
            get { return _importototale; }
            set
            {
                decimal oldValue = _importototale;
                SetPropertyValue(nameof(ImportoTotale), ref _importototale, value);
            }
        }
        [DisplayName(@"NSolleciti")]
        public int NSolleciti
        {
            get { return _nSolleciti; }
            set
            {
                int oldValue = _nSolleciti;
                SetPropertyValue(nameof(NSolleciti), ref _nSolleciti, value);
            }
        }
        

        /// <summary>
        /// Text form of the inherited Id; it has no setter, so it is not mapped to a column.
        /// </summary>
        public string GuidKey => Id.ToString();
    }
    
    /// <summary>
    /// Declares no rules, so FluentValidation reports every instance as valid.
    /// </summary>
    public class SollecitoPagamentiAttiviValidator : AbstractValidator<SollecitoPagamentiAttivi>
    {
        public SollecitoPagamentiAttiviValidator()
        {
        }

    }
}
