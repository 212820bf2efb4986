/*
 * Holds one payable instalment of a supplier invoice as a persisted XPO record: studio, supplier,
 * passive invoice, invoice number and date, payment and withholding due dates, three amounts,
 * instalment type, payment state, and the dates the file was sent and the payment was made. Each
 * setter calls SetPropertyValue, which stores the value in the backing field and raises a change
 * notification under the name passed to it, so the Session tracks the edit. Only the Session
 * constructor sets a default (TipoScadenza = Saldo). Stato starts at Generato with either
 * constructor, because that is the enum's first member and so the field's default.
 */
using System;
using TormeRa.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Fatture;
using TormeRa.Model.FattWeb.Fatturazione;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation.Attributes;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// Validation is handed to PagamentoValidator through FluentValidation's Validator attribute;
    /// Persistent maps the class to table CHA_ScadenzaPagamentoPassiva instead of a table named
    /// after the class.
    /// </summary>
    [Validator(typeof(PagamentoValidator))]
    [Persistent("CHA_ScadenzaPagamentoPassiva")]
    public class ScadenzaPagamentoPassiva : TrackedEntity<Guid>
    {
        /// <summary>
        /// Leaves every field at its C# default and, unlike the Session constructor, does not
        /// preset TipoScadenza.
        /// </summary>
        public ScadenzaPagamentoPassiva()
        {
        }

        /// <summary>
        /// Binds the object to the given XPO Session through the base constructor, then presets the
        /// instalment type.
        /// </summary>
        public ScadenzaPagamentoPassiva(Session session) : base(session)
        {
            // Goes through the property setter, so this default is recorded the same way as any
            // later edit.
            TipoScadenza = TipoScadenzaFattura.Saldo;
        }

        private StudioAmministratori _studio;
        private Fornitore _fornitore;
        private FatturaPassiva _fatturaPassiva;
        private string _numeroFattura;
        private string _scadenzaDiRiferimento;
        private DateTime? _dataFattura;
        /// <summary>
        /// These dates are not nullable, so one never set holds DateTime.MinValue rather than null;
        /// _dataFattura and _dataPagamento can be null.
        /// </summary>
        private DateTime _dataScadenzaPagamento;
        private DateTime _dataScadenzaRitenuta;
        private decimal _importo;
        private decimal _importoPagamento;
        private decimal _importoRitenuta;
        private TipoScadenzaFattura _tipoScadenza;
        private StatoPagamento _stato;
        private DateTime _dataInvioTracciato;
        private DateTime? _dataPagamento;
        /// <summary>
        /// Three-state flag: null means not specified, which is distinct from false.
        /// </summary>
        private bool? _ritenuta;

        [DisplayName(@"Studio")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set
            {
                StudioAmministratori oldValue = _studio;
                SetPropertyValue("Studio", ref _studio, value);
            }
        }

        [DisplayName(@"Fornitore")]
        public Fornitore Fornitore
        {
            get { return _fornitore; }
            set
            {
                Fornitore oldValue = _fornitore;
                SetPropertyValue("Fornitore", ref _fornitore, value);
            }
        }

        [DisplayName(@"FatturaPassiva")]
        public FatturaPassiva FatturaPassiva
        {
            get { return _fatturaPassiva; }
            set
            {
                FatturaPassiva oldValue = _fatturaPassiva;
                SetPropertyValue("FatturaPassiva", ref _fatturaPassiva, value);
            }
        }

        [DisplayName(@"NumeroFattura")]
        public string NumeroFattura
        {
            get { return _numeroFattura; }
            set
            {
                string oldValue = _numeroFattura;
                SetPropertyValue(nameof(NumeroFattura), ref _numeroFattura, value);
            }
        }

        [DisplayName(@"ScadenzaDiRiferimento")]
        public string IdScadenzaDiRiferimento
        {
            get { return _scadenzaDiRiferimento; }
            set
            {
                string oldValue = _scadenzaDiRiferimento;
                // The change is reported under the name "ScadenzaDiRiferimento" rather than the
                // property name IdScadenzaDiRiferimento.
                SetPropertyValue("ScadenzaDiRiferimento", ref _scadenzaDiRiferimento, value);
            }
        }

        [DisplayName(@"DataFattura")]
        public DateTime? DataFattura
        {
            get { return _dataFattura; }
            set
            {
                DateTime? oldValue = _dataFattura;
                SetPropertyValue(nameof(DataFattura), ref _dataFattura, value);
            }
        }

        [DisplayName(@"DataScadenzaPagamento")]
        public DateTime DataScadenzaPagamento
        {
            get { return _dataScadenzaPagamento; }
            set
            {
                var oldValue = _dataScadenzaPagamento;
                // The change notification name matches the property name
                // DataScadenzaPagamento.
                SetPropertyValue(nameof(DataScadenzaPagamento), ref _dataScadenzaPagamento, value);
            }
        }

        [DisplayName(@"DataScadenzaRitenuta")]
        public DateTime DataScadenzaRitenuta
        {
            get { return _dataScadenzaRitenuta; }
            set
            {
                var oldValue = _dataScadenzaRitenuta;
                SetPropertyValue(nameof(DataScadenzaRitenuta), ref _dataScadenzaRitenuta, value);
            }
        }

        [DisplayName(@"Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set
            {
                decimal oldValue = _importo;
                SetPropertyValue(nameof(Importo), ref _importo, value);
            }
        }

        [DisplayName(@"ImportoPagamento")]
        public decimal ImportoPagamento
        {
            get { return _importoPagamento; }
            set
            {
                decimal oldValue = _importoPagamento;
                SetPropertyValue(nameof(ImportoPagamento), ref _importoPagamento, value);
            }
        }

        [DisplayName(@"ImportoRitenuta")]
        public decimal ImportoRitenuta
        {
            get { return _importoRitenuta; }
            set
            {
                decimal oldValue = _importoRitenuta;
                SetPropertyValue(nameof(ImportoRitenuta), ref _importoRitenuta, value);
            }
        }

        [DisplayName(@"TipoScadenza")]
        public TipoScadenzaFattura TipoScadenza
        {
            get { return _tipoScadenza; }
            set
            {
                TipoScadenzaFattura oldValue = _tipoScadenza;
                SetPropertyValue("TipoScadenza", ref _tipoScadenza, value);
            }
        }

        [DisplayName(@"Stato")]
        public StatoPagamento Stato
        {
            get { return _stato; }
            set
            {
                StatoPagamento oldValue = _stato;
                // The change notification is raised under the name "Stato", so
                // bindings watching "Stato" will see the change.
                SetPropertyValue(nameof(Stato), ref _stato, value);
            }
        }

        [DisplayName(@"DataInvioTracciato")]
        public DateTime DataInvioTracciato
        {
            get { return _dataInvioTracciato; }
            set
            {
                DateTime oldValue = _dataInvioTracciato;
                SetPropertyValue(nameof(DataInvioTracciato), ref _dataInvioTracciato, value);
            }
        }

        [DisplayName(@"DataPagamento")]
        public DateTime? DataPagamento
        {
            get { return _dataPagamento; }
            set
            {
                DateTime? oldValue = _dataPagamento;
                // This setter changes only the date and leaves Stato alone, so recording a payment
                // date and moving Stato to Pagato are separate assignments.
                SetPropertyValue(nameof(DataPagamento), ref _dataPagamento, value);
            }
        }

        /// <summary>
        /// Text form of the Id inherited from TrackedEntity&lt;Guid&gt;, recomputed on each read;
        /// it has no setter, so XPO does not map it to a column.
        /// </summary>
        public string GuidKey => Id.ToString();

        [DisplayName(@"Ritenuta")]
        public bool? Ritenuta
        {
            get { return _ritenuta; }
            set
            {
                bool? oldValue = _ritenuta;
                SetPropertyValue(nameof(Ritenuta), ref _ritenuta, value);
            }
        }


        /// <summary>
        /// Nested in the entity, so other code refers to it as
        /// ScadenzaPagamentoPassiva.StatoPagamento. The member order gives the stored values 0, 1
        /// and 2, so inserting a member between them would change the meaning of states already
        /// saved.
        /// </summary>
        public enum StatoPagamento
        {
            Generato,
            Inviato,
            Pagato
        }
    }


}
