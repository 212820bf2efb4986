using DevExpress.Xpo;

namespace TormeRa.Model.FattWeb
{
    /// <summary>
    /// An XML file of issued invoices as sent to the exchange system; CodiceInvioFattureAttive
    /// links a submission code to it. Stored in CHA_XMLFattureAttive.
    /// </summary>
    [Persistent("CHA_XMLFattureAttive")]
    public class XMLFattureAttive : TormeRa.Common.TrackedEntity<System.Guid>
    {
        private string _xml;
        [Size(SizeAttribute.Unlimited)]
        [DisplayName("Xml")]
        public string Xml
        {
            get { return _xml; }
            set { SetPropertyValue(nameof(Xml), ref _xml, value); }
        }

        public XMLFattureAttive()
        {
        }
        public XMLFattureAttive(Session session)
            : base(session)
        {
        }
    }
}
