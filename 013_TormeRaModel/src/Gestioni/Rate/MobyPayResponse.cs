/*
 * Logs one received MobyPay response as a standalone XPO entity: time of receipt, raw JSON up to
 * 4000 characters, a failure flag, a database name and a message. It has no association to bills
 * or payments, so any link to them can only be recovered from the stored JSON or message text.
 */
using System;
using DevExpress.Xpo;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using TormeRa.Common;

namespace TormeRa.Model.Gestioni.Rate
{
    public class MobyPayResponse : Entity<Guid>
    {
        public MobyPayResponse() { }

        public MobyPayResponse(Session session) : base(session) { }

        private DateTime _received;

        [DisplayName("Received")]
        public DateTime Received
        {
            get { return _received; }
            set { SetPropertyValue<DateTime>(nameof(Received), ref _received, value); }
        }

        private string _json_received;

        [Size(4000)]
        [DisplayName("JsonReceived")]
        public string JsonReceived
        {
            get { return _json_received; }
            set { SetPropertyValue<string>(nameof(JsonReceived), ref _json_received, value); }
        }

        private bool _failure;

        [DisplayName("Failure")]
        public bool Failure
        {
            get { return _failure; }
            set { SetPropertyValue<bool>(nameof(Failure), ref _failure, value); }
        }


        /// <summary>
        /// DbName allows up to 255 characters and Message up to 500, the widest text columns after
        /// JsonReceived.
        /// </summary>
        private string _db_name;

        [Size(255)]
        [DisplayName("DbName")]
        public string DbName
        {
            get { return _db_name; }
            set { SetPropertyValue<string>(nameof(DbName), ref _db_name, value); }
        }

        private string _message;

        [Size(500)]
        [DisplayName("Message")]
        public string Message
        {
            get { return _message; }
            set { SetPropertyValue<string>(nameof(Message), ref _message, value); }
        }
    }
}
