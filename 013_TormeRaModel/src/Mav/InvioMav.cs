/*
 * Persistent XPO entity for one MAV send to a bank. It stores the sender and recipient bank
 * coordinates, the creation date, the support name and the state flags, and it owns its payment
 * orders and send logs. Derived read-only properties pick the bank channel. IsBcc, IsSondrio and
 * IsIntesa compare the recipient ABI with codes stored on the condominium's studio. IsUbi and
 * IsBpm apply only when none of those match, and they check whether the condominium's progressive
 * ranges reference the account that ContoCorrente resolves. StampaInProprioAbilitata is true when
 * any of the five holds.
 */
using DevExpress.Xpo;
using System;
using TormeRa.Model.Condomini;
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Logs;
using FluentValidation;
using FluentValidation.Attributes;
using System.Linq;

namespace TormeRa.Model.Mav
{
    [Validator(typeof(InvioMavValidator))]
    public class InvioMav : TrackedEntity<Guid>
    {
        #region Variabili private

        /// <summary>
        /// Backing fields for the persistent properties. Every setter goes through SetPropertyValue
        /// so XPO records the change.
        /// </summary>
        private Condominio _condominio;
        private string      _siaMittente;
        private string      _abiRicevente;
        private string      _cabRicevente;
        private string      _numeroContoRicevente;
        private string      _descrizioneCreditore;
        private DateTime    _dataCreazione;
        private string      _nomeSupporto;
        private TipoMav     _tipoBollettino;
        private Boolean     _invioConfermato;
        // MEV fatturazione automatica
        private TipoFatturazione _statoFatturazione;
        private string _numeroFattura;
        private bool _confermaBanca;
        private bool _spesaRegistrata;

        #endregion

        #region Costruttori e distruttori

        /// <summary>
        /// Costruttore
        /// </summary>
        public InvioMav()
        {
            // Nothing to do
        }

        /// <summary>
        /// Costruttore
        /// </summary>     
        /// <param name="session">Sessione di lavoro</param>
        public InvioMav(Session session)
            : base(session)
        {
            // Nothing to do
        }

        #endregion

        #region Proprietà persistenti
        /**
         * 28/10/2014
         * Proprietà aggiunta per persistere il codice del condominio
         */
        [DisplayName("Condominio")]
        [Association("Condominio-InvioMav")]
        public Condominio Condominio
        {
            get { return _condominio; }
            // Assigning here also updates the condominium's side of the Condominio-InvioMav
            // association.
            set { base.SetPropertyValue("Condominio", ref _condominio, value); }
        }

        /// <summary>
        /// Size sets the column length. InvioMavValidator separately requires exactly 5 characters.
        /// </summary>
        [DisplayName("SiaMittente")]
        [Size(5)]
        public string SiaMittente
        {
            get { return _siaMittente; }
            set { base.SetPropertyValue("SiaMittente", ref _siaMittente, value); }
        }

        [DisplayName("AbiRicevente")]
        [Size(5)]
        public string AbiRicevente
        {
            get { return _abiRicevente; }
            set { base.SetPropertyValue("AbiRicevente", ref _abiRicevente, value); }
        }

        [DisplayName("CabRicevente")]
        [Size(5)]
        public string CabRicevente
        {
            get { return _cabRicevente; }
            set { base.SetPropertyValue("CabRicevente", ref _cabRicevente, value); }
        }

        /// <summary>
        /// The validator requires exactly 12 characters when the value is present. ContoCorrente
        /// compares this value with the condominium accounts' NumeroConto.
        /// </summary>
        [DisplayName("NumeroContoRicevente")]
        [Size(12)]
        public string NumeroContoRicevente
        {
            get { return _numeroContoRicevente; }
            set { base.SetPropertyValue("NumeroContoRicevente", ref _numeroContoRicevente, value); }
        }

        [DisplayName("DescrizioneCreditore")]
        [Size(96)]
        public string DescrizioneCreditore
        {
            get { return _descrizioneCreditore; }
            set { base.SetPropertyValue("DescrizioneCreditore", ref _descrizioneCreditore, value); }
        }

        /// <summary>
        /// Non-nullable, so an unset value stays at DateTime.MinValue.
        /// </summary>
        [DisplayName("DataCreazione")]
        public DateTime DataCreazione
        {
            get { return _dataCreazione; }
            set { base.SetPropertyValue("DataCreazione", ref _dataCreazione, value); }
        }

        [DisplayName("NomeSupporto")]
        [Size(20)]
        public string NomeSupporto
        {
            get { return _nomeSupporto; }
            set { base.SetPropertyValue("NomeSupporto", ref _nomeSupporto, value); }
        }

        [DisplayName("TipoBollettino")]
        public TipoMav TipoBollettino
        {
            get { return _tipoBollettino; }
            set { base.SetPropertyValue("TipoBollettino", ref _tipoBollettino, value); }
        }

        [DisplayName("InvioConfermato")]
        public Boolean InvioConfermato
        {
            get { return _invioConfermato; }
            set { base.SetPropertyValue("InvioConfermato", ref _invioConfermato, value); }
        }

        // MEV fatturazione automatica
        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione
        {
            get { return _statoFatturazione; }
            set { base.SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set { base.SetPropertyValue("NumeroFattura", ref _numeroFattura, value); }
        }

        [DisplayName("ConfermaBanca")]
        public bool ConfermaBanca
        {
            get { return _confermaBanca; }
            set { base.SetPropertyValue("ConfermaBanca", ref _confermaBanca, value); }
        }

        /// <summary>
        /// An empty ABI gives false. A missing Condominio or Studio throws inside the try, and the
        /// catch turns that into false. Equals is an ordinal, case-sensitive comparison, so the ABI
        /// text must match exactly.
        /// </summary>
        public virtual bool IsBcc
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(this.AbiRicevente)) return false;
                    return this.AbiRicevente.Equals(this.Condominio.Studio.AbiBcc);
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    return false;
                }

            }
        }

        /// <summary>
        /// Same rule as IsBcc, applied to the studio's Sondrio ABI.
        /// </summary>
        public virtual bool IsSondrio
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(this.AbiRicevente)) return false;
                    return this.AbiRicevente.Equals(this.Condominio.Studio.AbiSondrio);
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    return false;
                }

            }
        }

        /// <summary>
        /// Same rule as IsBcc, applied to the studio's Intesa ABI.
        /// </summary>
        public virtual bool IsIntesa
        {
            get
            {
                try
                {
                    if (string.IsNullOrEmpty(this.AbiRicevente)) return false;
                    return this.AbiRicevente.Equals(this.Condominio.Studio.AbiIntesa);
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    return false;
                }

            }
        }

        /// <summary>
        /// Never true when the ABI matches Sondrio, Intesa or Bcc, so those channels win. Otherwise
        /// it is true when at least one of the condominium's RangesProgressivi points to the
        /// account ContoCorrente resolves. For example, with two ranges where one references that
        /// account, the result is true. When ContoCorrente is null, no range equals it and the
        /// result is false. A range whose ContoCorrenteCondominio is null throws, and the catch
        /// makes the whole result false.
        /// </summary>
        public virtual bool IsUbi
        {
            get
            {
                try
                {
                    if (this.IsSondrio) return false;
                    if (this.IsIntesa) return false;
                    if (this.IsBcc) return false;
                    var condomino = this.Condominio;
                    var conto = this.ContoCorrente; 
                    var ranges = condomino.RangesProgressivi;
                    // Without ranges no account can match, so there is nothing to check.
                    if (ranges == null || ranges.Count() == 0) return false;
                    var rangeDi = ranges.Where(r => r.ContoCorrenteCondominio.Equals(conto));
                    if (rangeDi != null && rangeDi.Count() > 0) return true;
                    return false;
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    return false;
                }

            }
        }

        /// <summary>
        /// Same rule as IsUbi but over RangesProgressiviBpm. Both can be true for the same send
        /// when each range set references the account.
        /// </summary>
        public virtual bool IsBpm
        {
            get
            {
                try
                {
                    if (this.IsSondrio) return false;
                    if (this.IsIntesa) return false;
                    if (this.IsBcc) return false;
                    var condomino = this.Condominio;
                    var conto = this.ContoCorrente; 
                    var ranges = condomino.RangesProgressiviBpm;
                    if (ranges == null || ranges.Count() == 0) return false;
                    var rangeDi = ranges.Where(r => r.ContoCorrenteCondominio.Equals(conto));
                    if (rangeDi != null && rangeDi.Count() > 0) return true;
                    return false;
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    return false;
                }

            }
        }

        /// <summary>
        /// Evaluated left to right and stops at the first true value. IsUbi and IsBpm re-run the
        /// three ABI checks each time they are reached.
        /// </summary>
        public virtual bool StampaInProprioAbilitata
        {
            get
            {
                return this.IsBcc ||
                       this.IsSondrio ||
                       this.IsUbi ||
                       this.IsBpm ||
                       this.IsIntesa;
            }
        }

        /// <summary>
        /// With exactly one account on the condominium, that account is returned whatever
        /// NumeroContoRicevente holds. With several accounts, the one whose NumeroConto equals
        /// NumeroContoRicevente is returned, or null when none matches or there are no accounts. A
        /// missing Condominio, or a null NumeroContoRicevente when it has to be compared, throws
        /// inside the try and yields null.
        /// </summary>
        public virtual ContoCorrenteCondominio ContoCorrente
        {
            get
            {
                try
                {
                    var conti = this.Condominio.ContiCorrenti;

                    if (conti.Count == 1) return conti.First();

                    return conti.Where(cc => NumeroContoRicevente.Equals(cc.NumeroConto)).FirstOrDefault();
                }
                catch (Exception)
                {
                    return null;
                }

            }
        }

        [System.ComponentModel.DisplayName("SpesaRegistrata")]
        public bool SpesaRegistrata
        {
            get { return _spesaRegistrata; }
            set { base.SetPropertyValue("SpesaRegistrata", ref _spesaRegistrata, value); }
        }

        #endregion

        #region Proprietà non persistenti

        #endregion

        #region Associazioni

        /// <summary>
        /// The payment orders belong to this send. XPO deletes them with the send and also when
        /// they are removed from the collection. They are listed in order of subject name.
        /// </summary>
        [Association("InvioMav-DisposizioneMav"), Aggregated]
        [DeleteOnRemove]
        [SortCollection("Soggetto.Denominazione")]
        public XPCollection<DisposizioneMav> Disposizioni
        {
            get { return this.GetCollection<DisposizioneMav>("Disposizioni"); }
        }

        /// <summary>
        /// The send logs are aggregated, so XPO deletes them together with the send.
        /// </summary>
        [Association("LogInviiMav-InvioMav"), Aggregated]
        [DisplayName("LogInviiMav")]
        public XPCollection<LogInviiMav> LogInviiMav
        {
            get { return this.GetCollection<LogInviiMav>("LogInviiMav"); }
        }


        #endregion

        #region Metodi pubblici

        /// <summary>
        /// XPO calls this only when it constructs a new object, so the default below does not
        /// overwrite a value loaded from the database.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.TipoBollettino = TipoMav.Predefinito;
        }

        public override string ToString()
        {
            // Formats the date as day/month/year and appends the creditor description.
            return string.Format("Invio Mav del {0:dd/MM/yyyy} {1}", DataCreazione, DescrizioneCreditore);
        }

        #endregion

    }

}
