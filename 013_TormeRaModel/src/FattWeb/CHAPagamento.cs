/*
 * Stores one payment as an XPO entity in table CHA_Pagamento. It holds the studio, date, amount
 * and texts, fund references, method and bank account, status flags, and optional links to an F24
 * model and a transfer. Each property returns its backing field and writes through
 * SetPropertyValue, which assigns the field and raises XPO's change notification for the named
 * property. No property reads, derives or checks another, so any rule between fields must come
 * from the validator named on the class or from calling code.
 */
using System;
using DevExpress.Xpo;
using TormeRa.Common;
using FluentValidation.Attributes;
using FluentValidation;
using TormeRa.Model.Pagamenti;
using TormeRa.Model.Fornitori;
using TormeRa.Core;
using TormeRa.Model.Common;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini.Fondi;
using TormeRa.Model.Studi;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// Validator points FluentValidation's attribute-based lookup at CHAPagamentoValidator.
    /// Persistent fixes the table name as CHA_Pagamento, so renaming the class does not move its
    /// stored rows.
    /// </summary>
    [Validator(typeof(CHAPagamentoValidator))]
    [Persistent("CHA_Pagamento")]
    public class CHAPagamento : TrackedEntity<Guid>
    {

        private StudioAmministratori _studio;

        /// <summary>
        /// Nullable, so null means no payment date has been set. Callers reading it must handle the
        /// missing value.
        /// </summary>
        private DateTime? _dataPagamento;

        private decimal _importo;
        private string _descrizione;
        private string _note;
        private Fondo _fondo;
        private CHAFondo _chaFondo;
        private string _numeroAssegno;
        private TipoPagamento _tipo;
        private Boolean _riconciliato;
        private ContoCorrenteStudio _contoCorrente;
        private MetodoPagamento _metodo;
        private bool _ImportatoDaTools;
        private bool _sospendiRiconciliazione;
        private bool _pagamentoRitenuta;
        private CHAModelloF24 _modelloF24;
        private CHABonifico _bonifico;
        private bool _pagamentoCreditiImposta;

        /// <summary>
        /// Creates the object without passing a Session, so the session in use is whatever the base
        /// class's parameterless constructor arranges.
        /// </summary>
        public CHAPagamento()
        {

        }

        /// <summary>
        /// Binds the new object to the given XPO session, through which it is loaded, tracked and
        /// committed.
        /// </summary>
        public CHAPagamento(Session session) : base(session) { }


        [DisplayName("Studio")]
        public StudioAmministratori Studio
        {
            get { return _studio; }
            // The string given to SetPropertyValue must equal the property name, here and in every
            // setter below. A mismatch after a rename makes the change notification name the wrong
            // member.
            set { SetPropertyValue("Studio", ref _studio, value); }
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
        public Decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue("Importo", ref _importo, value); }

        }

        /// <summary>
        /// Size(8000) sets the column length for this text. Note below uses the same limit.
        /// </summary>
        [Size(8000), DisplayName("Descrizione")]
        public string Descrizione
        {
            get { return _descrizione; }
            set
            {
                SetPropertyValue("Descrizione", ref _descrizione, value);
            }
        }

        [Size(8000), DisplayName("Note")]
        public string Note
        {
            get { return _note; }
            set
            {
                SetPropertyValue("Note", ref _note, value);
            }
        }

        /// <summary>
        /// Fondo and CHAFondo are separate references, and no code here ties one to the other.
        /// Setting one leaves the other as it was, including null.
        /// </summary>
        [DisplayName("Fondo")]
        public Fondo Fondo
        {
            get { return _fondo; }
            set
            {
                SetPropertyValue("Fondo", ref _fondo, value);
               
            }
        }
        [DisplayName("CHAFondo")]
        public CHAFondo CHAFondo
        {
            get { return _chaFondo; }
            set
            {
                SetPropertyValue("CHAFondo", ref _chaFondo, value);

            }
        }
        /// <summary>
        /// Size(30) caps this column at 30 characters, far shorter than the text columns above.
        /// </summary>
        [Size(30), DisplayName("NumeroAssegno")]
        public string NumeroAssegno
        {
            get { return _numeroAssegno; }
            set
            {
                SetPropertyValue("NumeroAssegno", ref _numeroAssegno, value);
            }
        }

        [DisplayName("Tipo")]
        public TipoPagamento Tipo
        {
            get
            {
                return _tipo;
            }
            set
            {
                SetPropertyValue("Tipo", ref _tipo, value);
            }
        }

        /// <summary>
        /// Riconciliato and SospendiRiconciliazione are stored as independent flags. Nothing in
        /// this class stops both from being true at once.
        /// </summary>
        [DisplayName("Riconciliato")]
        public bool Riconciliato
        {
            get { return _riconciliato; }
            set { SetPropertyValue("Riconciliato", ref _riconciliato, value); }

        }

        [DisplayName("ContoCorrente")]
        public ContoCorrenteStudio ContoCorrente
        {
            get { return _contoCorrente; }
            set
            {
                // The generic SetPropertyValue<T> overload used here and below behaves like the
                // non-generic calls; only the type argument is written out.
                SetPropertyValue<ContoCorrenteStudio>("ContoCorrente", ref _contoCorrente, value);
            }
        }

        [DisplayName("Metodo")]
        public MetodoPagamento Metodo
        {
            get { return _metodo; }
            set
            {
                SetPropertyValue<MetodoPagamento>("Metodo", ref _metodo, value);
            }
        }

        [DisplayName("ImportatoDaTools")]
        public bool ImportatoDaTools
        {
            get { return _ImportatoDaTools; }
            set { SetPropertyValue("ImportatoDaTools", ref _ImportatoDaTools, value); }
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

        [DisplayName("PagamentoRitenuta")]
        public bool PagamentoRitenuta
        {
            get { return _pagamentoRitenuta; }
            set
            {
                SetPropertyValue("PagamentoRitenuta", ref _pagamentoRitenuta, value);
            }
        }

        /// <summary>
        /// ModelloF24 and Bonifico are plain references without an Association attribute, so this
        /// mapping gives CHAModelloF24 and CHABonifico no collection of payments pointing back.
        /// </summary>
        [DisplayName("ModelloF24")]
        public CHAModelloF24 ModelloF24
        {
            get { return _modelloF24; }
            set
            {
                SetPropertyValue<CHAModelloF24>("ModelloF24", ref _modelloF24, value);
            }
        }
        [DisplayName("Bonifico")]
        public CHABonifico Bonifico
        {
            get { return _bonifico; }
            set
            {
                SetPropertyValue<CHABonifico>("Bonifico", ref _bonifico, value);
            }
        }

        [DisplayName("PagamentoCreditiImposta")]
        public bool PagamentoCreditiImposta
        {
            get { return _pagamentoCreditiImposta; }
            set
            {
                SetPropertyValue("PagamentoCreditiImposta", ref _pagamentoCreditiImposta, value);
            }
        }

    }
}
