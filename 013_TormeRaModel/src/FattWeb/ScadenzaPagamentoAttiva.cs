/*
 * Stores a record in CHA_ScadenzaPagamentiAttiva that points to a FatturaAttiva, a
 * StudioAmministratori, a Soggetto and a Condominio. It also holds NumeroFattura, NumeroProforma
 * and DataFattura as its own columns, next to the amounts, Stato, DataIncasso, reminder fields,
 * Iban and a TipoScadenza. Every setter passes through SetPropertyValue, so XPO sees each change
 * under the name given there. The attached validator adds no rules, and nothing here keeps those
 * columns in step with the linked FatturaAttiva.
 */
using System;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using TormeRa.Common;
using TormeRa.Model.Studi;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;


namespace TormeRa.Model.FattWeb {
    public class ScadenzaPagamentoAttivaValidator : AbstractValidator<ScadenzaPagamentoAttiva> {
        public ScadenzaPagamentoAttivaValidator() {

        }
    }

    [Validator(typeof(ScadenzaPagamentoAttivaValidator))]
    [Persistent("CHA_ScadenzaPagamentiAttiva")]
    public class ScadenzaPagamentoAttiva : TrackedEntity<Guid> {
        public ScadenzaPagamentoAttiva() {
        }

        public ScadenzaPagamentoAttiva(Session session)
            : base(session) {
        }

        /// <summary>
        /// FatturaAttiva is a plain reference with no Association attribute, so no XPO association
        /// pairs it with a collection on FatturaAttiva.
        /// </summary>
        private FatturaAttiva _fatturaAttiva;

        [DisplayName("FatturaAttiva")]
        public FatturaAttiva FatturaAttiva {
            get => _fatturaAttiva;
            set => SetPropertyValue<FatturaAttiva>("FatturaAttiva", ref _fatturaAttiva, value);
        }

        /// <summary>
        /// The field is named _studio, but the property and its change-notification name are both
        /// StudioAmministratori.
        /// </summary>
        private StudioAmministratori _studio;

        [DisplayName("StudioAmministratori")]
        public StudioAmministratori StudioAmministratori {
            get => _studio;
            set => SetPropertyValue<StudioAmministratori>("StudioAmministratori", ref _studio, value);
        }

        private Soggetto _soggetto;
        [DisplayName("Soggetto")]
        public Soggetto Soggetto {
            get => _soggetto;
            set => SetPropertyValue<Soggetto>("Soggetto", ref _soggetto, value);
        }

        private Condominio _condominio;
        [DisplayName("Condominio")]
        public Condominio Condominio {
            get => _condominio;
            set => SetPropertyValue<Condominio>("Condominio", ref _condominio, value);
        }

        private string _numeroFattura;
        [DisplayName("NumeroFattura")]
        public string NumeroFattura {
            get => _numeroFattura;
            set => SetPropertyValue("NumeroFattura", ref _numeroFattura, value);
        }

        private string _numeroProforma;
        [DisplayName("NumeroProforma")]
        public string NumeroProforma {
            get => _numeroProforma;
            set => SetPropertyValue("NumeroProforma", ref _numeroProforma, value);
        }
        /// <summary>
        /// Every date in this class is nullable, so an unset date stays null instead of
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _dataFattura;
        [DisplayName("DataFattura")]
        public DateTime? DataFattura {
            get => _dataFattura;
            set => SetPropertyValue("DataFattura", ref _dataFattura, value);
        }

        /// <summary>
        /// The property is DataScadenzaPagamento, but its display name is
        /// "DataScadenzaFattura". Change notification carries the member name, and both names must
        /// be kept in mind when either is renamed.
        /// </summary>
        private DateTime? _dataScadenzaPagamento;
        [DisplayName("DataScadenzaFattura")]
        public DateTime? DataScadenzaPagamento {
            get => _dataScadenzaPagamento;
            set => SetPropertyValue("DataScadenzaPagamento", ref _dataScadenzaPagamento, value);
        }

        /// <summary>
        /// ImportoPagamento is a separate column from Importo; nothing here derives one from the
        /// other.
        /// </summary>
        private decimal _importoPagamento;
        [DisplayName("ImportoPagamento")]
        public decimal ImportoPagamento {
            get => _importoPagamento;
            set => SetPropertyValue("ImportoPagamento", ref _importoPagamento, value);
        }

        private decimal _importo;
        [DisplayName("Importo")]
        public decimal Importo {
            get => _importo;
            set => SetPropertyValue("Importo", ref _importo, value);
        }

        /// <summary>
        /// Stato is a bare int. The validator has no rules, so any value can be stored.
        /// </summary>
        private int _stato;
        [DisplayName("Stato")]
        public int Stato {
            get => _stato;
            set => SetPropertyValue("Stato", ref _stato, value);
        }

        private DateTime? _dataIncasso;
        [DisplayName("DataIncasso")]
        public DateTime? DataIncasso {
            get => _dataIncasso;
            set => SetPropertyValue("DataIncasso", ref _dataIncasso, value);
        }

        private DateTime? _dataUltimoSollecito;
        [DisplayName("DataUltimoSollecito")]
        public DateTime? DataUltimoSollecito {
            get => _dataUltimoSollecito;
            set => SetPropertyValue("DataUltimoSollecito", ref _dataUltimoSollecito, value);
        }

        /// <summary>
        /// Iban has no Size attribute and no validation rule, so its format is not checked here.
        /// </summary>
        private string _iban;
        [DisplayName("Iban")]
        public string Iban {
            get => _iban;
            set => SetPropertyValue("Iban", ref _iban, value);
        }

        /// <summary>
        /// Ritenuta is nullable, so readers must tell null, true and false apart; null is what a
        /// record holds before it is set.
        /// </summary>
        private bool? _ritenuta;
        [DisplayName("Ritenuta")]
         public bool? Ritenuta {
            get => _ritenuta;
            set => SetPropertyValue("Ritenuta", ref _ritenuta, value);
        }

        private string _condizionepagamento;
        [DisplayName("CondizionePagamento")]
        public string CondizionePagamento {
            get => _condizionepagamento;
            set => SetPropertyValue("CondizionePagamento", ref _condizionepagamento, value);
        }
        /// <summary>
        /// Sollecitata and DataUltimoSollecito are independent columns, and setting one does not
        /// set the other.
        /// </summary>
        private bool _sollecitata;
        [DisplayName("Sollecitata")]
        public bool Sollecitata {
            get => _sollecitata;
            set => SetPropertyValue("Sollecitata", ref _sollecitata, value);
        }

        private string _descrizione;
        [DisplayName("Descrizione")]
        public string Descrizione {
            get => _descrizione;
            set => SetPropertyValue("Descrizione", ref _descrizione, value);
        }

        /// <summary>
        /// IdScadenzaDiRiferimento is a plain string, not an XPO reference, so nothing loads or
        /// checks a referenced record. Its change notification and its display name both use
        /// ScadenzaDiRiferimento rather than the property name, which matters to anything listening
        /// by name.
        /// </summary>
        private string _scadenzaDiRiferimento;
        [DisplayName("ScadenzaDiRiferimento")]
        public string IdScadenzaDiRiferimento {
            get => _scadenzaDiRiferimento;
            set => SetPropertyValue("ScadenzaDiRiferimento", ref _scadenzaDiRiferimento, value);
        }

        private TipoScadenzaFattura _tipoScadenza;

        [DisplayName("TipoScadenza")]
        public TipoScadenzaFattura TipoScadenza {
            get => _tipoScadenza;
            set => SetPropertyValue<TipoScadenzaFattura>("TipoScadenza", ref _tipoScadenza, value);
        }

        /// <summary>
        /// Returns the string form of Id. It is read-only and computed on each access.
        /// </summary>
        public string GuidKey => Id.ToString();
    }
}
