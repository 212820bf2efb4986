/*
 * Stores one payment notice tied to a MobyPay bill: time received, raw JSON, result, receipt URL,
 * payment date and payment method type. The MobyPayBill reference is the single-valued end of the
 * bill's MobyPayPayment collection, so one bill can gather several payments. All setters go
 * through SetPropertyValue for XPO change tracking.
 */
using System;
using DevExpress.Xpo;
using AssociationAttribute = DevExpress.Xpo.AssociationAttribute;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using TormeRa.Common;

namespace TormeRa.Model.Gestioni.Rate
{
    public class MobyPayPayment : Entity<Guid>
    {
        public MobyPayPayment() { }

        public MobyPayPayment(Session session) : base(session) { }

        /// <summary>
        /// Received and PaymentDate are non-nullable DateTime, so an unset value holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _received;

        [DisplayName("Received")]
        public DateTime Received
        {
            get { return _received; }
            set { SetPropertyValue<DateTime>(nameof(Received), ref _received, value); }
        }

        private string _json;

        [Size(4000)]
        [DisplayName("Json")]
        public string Json
        {
            get { return _json; }
            set { SetPropertyValue<string>(nameof(Json), ref _json, value); }
        }

        private string _result;

        [Size(50)]
        [DisplayName("Result")]
        public string Result
        {
            get { return _result; }
            set { SetPropertyValue<string>(nameof(Result), ref _result, value); }
        }
        
        private MobyPayBill _MobyPayBill;
        
        /// <summary>
        /// The association name must equal the one on MobyPayBill.MobyPayPayment, because XPO uses
        /// it to keep this reference and that collection in step.
        /// </summary>
        [Association("MobyPayBill-MobyPayPayment")]
        [DisplayName("MobyPayBill")]                
        public MobyPayBill MobyPayBill
        {
            get { return _MobyPayBill; }
            // The literal has to match the property name so the change notification reaches XPO
            // and the association is updated.
            set { SetPropertyValue("MobyPayBill", ref _MobyPayBill, value); }
        }




        private string _receipt_url;

        [Size(256)]
        [DisplayName("ReceiptUrl")]
        public string ReceiptUrl
        {
            get { return _receipt_url; }
            set { SetPropertyValue<string>(nameof(ReceiptUrl), ref _receipt_url, value); }
        }



        private DateTime _PaymentDate;

        public DateTime PaymentDate
        {
            get { return _PaymentDate; }
            set { SetPropertyValue("PaymentDate", ref _PaymentDate, value); }
        }

        private string _payment_method_type;

        [Size(50)]
        [DisplayName("PaymentMethodType")]
        public string PaymentMethodType
        {
            get { return _payment_method_type; }
            set { SetPropertyValue<string>(nameof(PaymentMethodType), ref _payment_method_type, value); }
        }
    }    
}
