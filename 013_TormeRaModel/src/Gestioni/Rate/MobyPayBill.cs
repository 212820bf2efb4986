/*
 * Persists one MobyPay bill as an XPO entity keyed by Guid: the JSON sent, state, bill number,
 * payer, checkout and receipt URLs, amount, webhook payload and how installments were merged. The
 * bill is the "one" side of two one-to-many associations, to Versamento records and to
 * MobyPayPayment records, each paired with its other end by association name. Every setter goes
 * through SetPropertyValue so XPO tracks the change and raises notifications before the session
 * commits. Before the bill is deleted, both collections are handed to RimuoviRelazione.
 */
using DevExpress.Xpo;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using System;
using System.ComponentModel.DataAnnotations;
using TormeRa.Common;
using TormeRa.Common.Enums;

namespace TormeRa.Model.Gestioni.Rate
{
    public class MobyPayBill : Entity<Guid>
    {
        /// <summary>
        /// XPO runs this hook before the bill is deleted from its session, so both association
        /// collections are passed to RimuoviRelazione while the bill and its links still exist.
        /// </summary>
        protected override void OnDeleting()
        {
            RimuoviRelazione(Versamenti);
            RimuoviRelazione(MobyPayPayment);
        }

        public MobyPayBill() { }

        /// <summary>
        /// Objects meant to be saved use this constructor, so they belong to the given Session and
        /// are committed with it.
        /// </summary>
        public MobyPayBill(Session session) : base(session) { }

        private string _json_sent;

        /// <summary>
        /// Size(4000) sets the column length for the outgoing JSON; the webhook payload further
        /// down uses the same limit.
        /// </summary>
        [Size(4000)]
        [DisplayName("JsonSent")]
        public string JsonSent
        {
            get { return _json_sent; }
            set { SetPropertyValue<string>(nameof(JsonSent), ref _json_sent, value); }
        }

        private string _state;

        [Size(50)]
        [DisplayName("State")]
        public string State
        {
            get { return _state; }
            set { SetPropertyValue<string>(nameof(State), ref _state, value); }
        }

        private string _bill_number;

        [Size(50)]
        [DisplayName("BillNumber")]
        public string BillNumber
        {
            get { return _bill_number; }
            set { SetPropertyValue<string>(nameof(BillNumber), ref _bill_number, value); }
        }

        private string _payer_id;

        [Size(50)]
        [DisplayName("PayerId")]
        public string PayerId
        {
            get { return _payer_id; }
            set { SetPropertyValue<string>(nameof(PayerId), ref _payer_id, value); }
        }

        private string _error_message;

        [Size(256)]
        [DisplayName("ErrorMessage")]
        public string ErrorMessage
        {
            get { return _error_message; }
            set { SetPropertyValue<string>(nameof(ErrorMessage), ref _error_message, value); }
        }

        

        /// <summary>
        /// The creation date is stored as text of up to 50 characters, not as a DateTime, so
        /// sorting or filtering on it compares strings, not dates.
        /// </summary>
        private string _created_date;

        [Size(50)]
        [DisplayName("CreatedDate")]
        public string CreatedDate
        {
            get { return _created_date; }
            set { SetPropertyValue<string>(nameof(CreatedDate), ref _created_date, value); }
        }




        private string _checkout_url;

        [Size(256)]
        [DisplayName("CheckoutUrl")]
        public string CheckoutUrl
        {
            get { return _checkout_url; }
            set { SetPropertyValue<string>(nameof(CheckoutUrl), ref _checkout_url, value); }
        }

        private string _webhook_response;

        [Size(4000)]
        [DisplayName("WebHookResponse")]
        public string WebHookResponse
        {
            get { return _webhook_response; }
            set { SetPropertyValue<string>(nameof(WebHookResponse), ref _webhook_response, value); }
        }

        private string _receipt_url;

        [Size(256)]
        [DisplayName("ReceiptUrl")]
        public string ReceiptUrl
        {
            get { return _receipt_url; }
            set { SetPropertyValue<string>(nameof(ReceiptUrl), ref _receipt_url, value); }
        }

        private decimal _importo;

        [DisplayName("Importo")]
        public decimal Importo
        {
            get { return _importo; }
            set { SetPropertyValue<decimal>(nameof(Importo), ref _importo, value); }
        }

        /// <summary>
        /// A short result code of up to 25 characters, kept apart from the State text.
        /// </summary>
        private string _mobyPayPaymentResult;

        [Size(25)]
        [DisplayName("MobyPayPaymentResult")]
        public string MobyPayPaymentResult
        {
            get { return _mobyPayPaymentResult; }
            set { SetPropertyValue<string>(nameof(MobyPayPaymentResult), ref _mobyPayPaymentResult, value); }
        }

        private ModalitaAccorpamentoRataMobypay? _modalitaAccorpamento;
        [Nullable(true)]
        [DisplayName("Modalità accorpamento")]
        public ModalitaAccorpamentoRataMobypay? ModalitaAccorpamento
        {
            get { return _modalitaAccorpamento; }
            // The string literal must match the property name exactly, because SetPropertyValue
            // reports the change under that name.
            set { SetPropertyValue("ModalitaAccorpamento", ref _modalitaAccorpamento, value); }
        }
        
        private DateTime? _DataScadenzaUnica;

        // DATA SCADENZA PAGAMENTO UNICA IN CASO DI RATE ACCORPATE
        [Nullable(true)]
        [DisplayName("Data scadenza unica")]
        public DateTime? DataScadenzaUnica
        {
            get { return _DataScadenzaUnica; }
            set { SetPropertyValue("DataScadenzaUnica", ref _DataScadenzaUnica, value); }
        }

        /// <summary>
        /// XPO pairs this collection with the Versamento reference declared under the same
        /// association name, so adding or removing items here changes that reference.
        /// </summary>
        [Association("MobyPayBill-Versamento")]
        public XPCollection<Versamenti.Versamento> Versamenti
        {
            get { return GetCollection<Versamenti.Versamento>(nameof(Versamenti)); }
        }
               
        

        /// <summary>
        /// The association name matches MobyPayPayment.MobyPayBill, so setting that reference on a
        /// payment puts the payment into this collection, giving one bill many payments.
        /// </summary>
        [Association("MobyPayBill-MobyPayPayment")]
        public XPCollection<MobyPayPayment> MobyPayPayment
        {
            get { return GetCollection<MobyPayPayment>(nameof(MobyPayPayment)); }
        }
    }   
}
