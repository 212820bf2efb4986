/*
 * Defines a persisted payment record, which XPO maps to the CHA_Versamento table. It links a
 * studio, a fund and optionally an F24 form to a payment date, an amount, a type, a method and a
 * cheque number. It also carries flags for import origin, suspended reconciliation and tax-credit
 * payment. Each setter hands its property name to SetPropertyValue. The class sets no defaults of
 * its own, so every value comes from the caller or from storage.
 */
namespace TormeRa.Model.FattWeb
{
    using TormeRa.Common;
    using TormeRa.Model.Condomini.Fondi;
    using TormeRa.Model.Movimenti;
    using TormeRa.Model.Pagamenti;
    using TormeRa.Model.Studi;
    using DevExpress.Xpo;
    using FluentValidation.Attributes;
    using System;

    [Persistent("CHA_Versamento")]
    [Validator(typeof(CHA_VersamentoValidator))]
    public class CHA_Versamento : TrackedEntity<Guid>
    {
        #region CONSTRUCTORS

        public CHA_Versamento() : base() { }
        public CHA_Versamento(Session session) : base(session) { }

        #endregion

        #region FIELDS

        private StudioAmministratori _studio;
        /// <summary>
        /// Nullable, unlike the dates in CHAMovimento and CHAMovimentoCbi, so a payment without a
        /// date is stored as null. Readers must check HasValue before using Value, otherwise they
        /// get an exception on undated payments.
        /// </summary>
        private DateTime? _dataPagamento;
        private decimal _importo;
        private string _descrizione;
        private string _note;
        private Fondo _fondo;
        private string _numeroAssegno;
        private TipoPagamento _tipo;
        private MetodoPagamento _metodo;
        /// <summary>
        /// These two fields have no access modifier and are therefore private, like the others.
        /// </summary>
        bool _ImportatoDaTools;
        bool _sospendiRiconciliazione;
        private CHAModelloF24 _modelloF24;
        private bool _pagamentoCreditiImposta;

        #endregion

        #region PROPERTIES

        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            set
            {
                SetPropertyValue("Studio", ref _studio, value);
            }
        }

        [DisplayName("DataPagamento")]
        public DateTime? DataPagamento
        {
            get { return _dataPagamento; }
            set
            {
                SetPropertyValue("DataPagamento", ref _dataPagamento, value);
            }
        }

        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }
        }

        /// <summary>
        /// Descrizione and Note have no Size attribute. Their column length follows XPO's default
        /// string mapping rather than an explicit limit such as NumeroAssegno's 30.
        /// </summary>
        [DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                SetPropertyValue("Descrizione", ref _descrizione, value);
            }
        }

        [DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set
            {
                SetPropertyValue("Note", ref _note, value);
            }
        }

        [DisplayName("Fondo")]
        public Fondo Fondo
        {
            get { return _fondo; }
            set { SetPropertyValue("Fondo", ref _fondo, value); }
        }

        [DisplayName("NumeroAssegno")]
        [Size(30)]
        public string NumeroAssegno
        {
            get { return _numeroAssegno; }
            set { SetPropertyValue("NumeroAssegno", ref _numeroAssegno, value); }
        }

        [DisplayName("Tipo")]
        public TipoPagamento Tipo
        {
            get { return _tipo; }
            set
            {
                SetPropertyValue("Tipo", ref _tipo, value);
            }
        }

        [DisplayName("Metodo")]
        public MetodoPagamento Metodo
        {
            get { return _metodo; }
            set
            {
                SetPropertyValue("Metodo", ref _metodo, value);
            }
        }

        [DisplayName("ImportatoDaTools")]
        public bool ImportatoDaTools
        {
            get { return _ImportatoDaTools; }
            set
            {
                SetPropertyValue("ImportatoDaTools", ref _ImportatoDaTools, value);
            }
        }

        [DisplayName("SospendiRiconciliazione")]
        public bool SospendiRiconciliazione
        {
            get { return _sospendiRiconciliazione; }
            set
            {
                SetPropertyValue("SospendiRiconciliazione", ref _sospendiRiconciliazione, value);
            }
        }

        [DisplayName("ModelloF24")]
        public CHAModelloF24 ModelloF24
        {
            get { return _modelloF24; }
            set
            {
                SetPropertyValue("ModelloF24", ref _modelloF24, value);
            }
        }

        /// <summary>
        /// Set independently of ModelloF24. The class does not tie this flag to whether an F24 form
        /// is attached, so the combination is left to callers.
        /// </summary>
        [DisplayName("PagamentoCreditiImposta")]
        public bool PagamentoCreditiImposta
        {
            get { return _pagamentoCreditiImposta; }
            set
            {
                SetPropertyValue("PagamentoCreditiImposta", ref _pagamentoCreditiImposta, value);
            }
        }

        #endregion
    }
}
