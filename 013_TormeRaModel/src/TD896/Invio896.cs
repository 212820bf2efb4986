/*
 * Persistent record of one batch of 896 payment slips for a building: sender and receiving bank
 * codes, creditor text, creation date, medium name, slip type, confirmation and billing state. Its
 * payment orders are an owned collection sorted by Soggetto.Denominazione. Column lengths come
 * from the Size attributes, AfterConstruction makes a new batch a postal one, and ToString builds
 * a label from the date and creditor. Validation rules are attached through the Validator
 * attribute.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Enums;
using TormeRa.Model.Condomini;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.TD896 {

    /// <summary>
    /// Ties the class to Invio896Validator for FluentValidation's attribute-based lookup.
    /// </summary>
    [Validator(typeof(Invio896Validator))]
    public class Invio896 : TrackedEntity<Guid> {
        /// <summary>
        /// Backing fields for the persisted properties below, written only through their setters.
        /// </summary>
        private Condominio _condominio;
        private string _siaMittente;
        private string _abiRicevente;
        private string _cabRicevente;
        private string _numeroContoRicevente;
        private string _descrizioneCreditore;
        private DateTime _dataCreazione;
        private string _nomeSupporto;
        private Tipo896 _tipoBollettino;
        private bool _invioConfermato;

        private bool _spesaRegistrata;
        private TipoFatturazione _statoFatturazione;
        private string _numeroFattura;

        public Invio896() : base() { }
        /// <summary>
        /// Session-bound constructor, through which XPO creates or loads the object in a session.
        /// </summary>
        public Invio896(Session session) : base(session) { }

        /// <summary>
        /// The association name must match the one on Condominio's collection side.
        /// </summary>
        [Association("Condominio-Invio896")]
        [DisplayName("Condominio")]
        public Condominio Condominio {
            get { return _condominio; }
            // The property name is passed as a string literal, so renaming the property means
            // changing this literal too.
            set { SetPropertyValue("Condominio", ref _condominio, value); }
        }

        /// <summary>
        /// SIA code of the sender, limited to 5 characters by the column size, like ABI and CAB
        /// below.
        /// </summary>
        [Size(5)]
        [DisplayName("SiaMittente")]
        public string SiaMittente {
            get { return _siaMittente; }
            set { SetPropertyValue("SiaMittente", ref _siaMittente, value); }
        }

        [Size(5)]
        [DisplayName("AbiRicevente")]
        public string AbiRicevente {
            get { return _abiRicevente; }
            set { SetPropertyValue("AbiRicevente", ref _abiRicevente, value); }
        }

        [Size(5)]
        [DisplayName("CabRicevente")]
        public string CabRicevente {
            get { return _cabRicevente; }
            set { SetPropertyValue("CabRicevente", ref _cabRicevente, value); }
        }

        /// <summary>
        /// Account number column of 12 characters.
        /// </summary>
        [Size(12)]
        [DisplayName("NumeroContoRicevente")]
        public string NumeroContoRicevente {
            get { return _numeroContoRicevente; }
            set { SetPropertyValue("NumeroContoRicevente", ref _numeroContoRicevente, value); }
        }

        /// <summary>
        /// Up to 96 characters; ToString appends it after the date.
        /// </summary>
        [Size(96)]
        [DisplayName("DescrizioneCreditore")]
        public string DescrizioneCreditore {
            get { return _descrizioneCreditore; }
            set { SetPropertyValue("DescrizioneCreditore", ref _descrizioneCreditore, value); }
        }

        /// <summary>
        /// Non-nullable, so an unset date is DateTime.MinValue and ToString prints it as
        /// 01/01/0001.
        /// </summary>
        [DisplayName("DataCreazione")]
        public DateTime DataCreazione {
            get { return _dataCreazione; }
            set { SetPropertyValue("DataCreazione", ref _dataCreazione, value); }
        }

        /// <summary>
        /// Name of the medium, up to 20 characters.
        /// </summary>
        [Size(20)]
        [DisplayName("NomeSupporto")]
        public string NomeSupporto {
            get { return _nomeSupporto; }
            set { SetPropertyValue("NomeSupporto", ref _nomeSupporto, value); }
        }

        /// <summary>
        /// New objects start as Tipo896.Postale through AfterConstruction; loaded objects keep
        /// their stored value.
        /// </summary>
        [DisplayName("TipoBollettino")]
        public Tipo896 TipoBollettino {
            get { return _tipoBollettino; }
            set { SetPropertyValue("TipoBollettino", ref _tipoBollettino, value); }
        }

        /// <summary>
        /// Whether sending of the batch has been confirmed.
        /// </summary>
        [DisplayName("InvioConfermato")]
        public bool InvioConfermato {
            get { return _invioConfermato; }
            set { SetPropertyValue("InvioConfermato", ref _invioConfermato, value); }
        }

        /// <summary>
        /// Whether the cost of the batch has been recorded.
        /// </summary>
        [System.ComponentModel.DisplayName("SpesaRegistrata")]
        public bool SpesaRegistrata {
            get { return _spesaRegistrata; }
            set { SetPropertyValue("SpesaRegistrata", ref _spesaRegistrata, value); }
        }

        [System.ComponentModel.DisplayName("StatoFatturazione")]
        public TipoFatturazione StatoFatturazione {
            get { return _statoFatturazione; }
            set { SetPropertyValue("StatoFatturazione", ref _statoFatturazione, value); }
        }

        [System.ComponentModel.DisplayName("NumeroFattura")]
        public string NumeroFattura {
            get { return _numeroFattura; }
            set { SetPropertyValue("NumeroFattura", ref _numeroFattura, value); }
        }

        /// <summary>
        /// Payment orders of the batch: Aggregated deletes them with it, DeleteOnRemove deletes one
        /// taken out of the collection, and SortCollection orders them by the subject's name.
        /// </summary>
        [Association("Invio896-Disposizione896"), Aggregated]
        [DeleteOnRemove]
        [SortCollection("Soggetto.Denominazione")]
        public XPCollection<Disposizione896> Disposizioni {
            get { return GetCollection<Disposizione896>("Disposizioni"); }
        }

        /// <summary>
        /// Runs only when a new object is created, not on load; base.AfterConstruction runs first
        /// so the base entity is set up before the default slip type is applied.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            TipoBollettino = Tipo896.Postale;
        }

        /// <summary>
        /// A date on the 5th of the 3rd month gives 'Invio 896 del 05/03/' plus the year, a space
        /// and the creditor, with '/' replaced by the current culture's date separator; a null
        /// creditor leaves a trailing space.
        /// </summary>
        public override string ToString() {
            return string.Format("Invio 896 del {0:dd/MM/yyyy} {1}", DataCreazione, DescrizioneCreditore);
        }
    }
}
