// Stand-in for Limilabs Mail.dll: a mailbox (address with display name).
namespace Limilabs.Mail.Headers
{
    public class MailBox
    {
        public MailBox(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }
        public string Name { get; }

        internal MimeKit.MailboxAddress ToMime() => new MimeKit.MailboxAddress(Name ?? "", Address);

        public override string ToString() => string.IsNullOrEmpty(Name) ? Address : $"\"{Name}\" <{Address}>";
    }
}
