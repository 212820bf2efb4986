// Stand-in for Limilabs Mail.dll: the fluent mail builder (Mail.Html/Mail.Text ... Create()), over MimeKit.
using System.IO;
using Limilabs.Mail.Headers;
using MimeKit;

namespace Limilabs.Mail.Fluent
{
    public static class Mail
    {
        public static IFluentMail Html(string html) => new FluentMail(html, true);
        public static IFluentMail Text(string text) => new FluentMail(text, false);
    }

    public interface IFluentMail
    {
        IFluentMail Subject(string subject);
        IFluentMail From(MailBox from);
        IFluentMail ReplyTo(MailBox replyTo);
        IFluentMail To(string address);
        IFluentMail Cc(string address);
        IFluentMail Bcc(string address);
        IFluentMail RequestReadReceipt();
        IFluentAttachment AddVisual(byte[] data);
        IFluentAttachment AddAttachment(byte[] data);
        IFluentAttachment AddAttachment(string path);
        IMail Create();
    }

    public interface IFluentAttachment
    {
        IFluentAttachment SetFileName(string fileName);
        IFluentAttachment SetContentId(string contentId);
    }

    internal sealed class FluentAttachment : IFluentAttachment
    {
        public byte[] Data;
        public string FileName, ContentId;
        public bool Visual;

        public IFluentAttachment SetFileName(string fileName) { FileName = fileName; return this; }
        public IFluentAttachment SetContentId(string contentId) { ContentId = contentId; return this; }

        /// <summary>The type from the file name, else from the first bytes of common images.</summary>
        public ContentType Type()
        {
            if (!string.IsNullOrEmpty(FileName)) return ContentType.Parse(MimeTypes.GetMimeType(FileName));
            var d = Data ?? new byte[0];
            bool Starts(params byte[] m) => d.Length >= m.Length && m.Select((b, i) => d[i] == b).All(x => x);
            return ContentType.Parse(Starts(0x89, 0x50, 0x4E, 0x47) ? "image/png" : Starts(0xFF, 0xD8) ? "image/jpeg"
                : Starts(0x47, 0x49, 0x46) ? "image/gif" : "application/octet-stream");
        }
    }

    internal sealed class FluentMail : IFluentMail
    {
        private readonly string _body;
        private readonly bool _html;
        private readonly MimeMessage _msg = new MimeMessage();
        private readonly List<FluentAttachment> _parts = new List<FluentAttachment>();
        private bool _receipt;

        public FluentMail(string body, bool html) { _body = body; _html = html; }

        public IFluentMail Subject(string subject) { _msg.Subject = subject; return this; }
        public IFluentMail From(MailBox from) { _msg.From.Clear(); _msg.From.Add(from.ToMime()); return this; }
        public IFluentMail ReplyTo(MailBox replyTo) { _msg.ReplyTo.Add(replyTo.ToMime()); return this; }
        public IFluentMail To(string address) { _msg.To.Add(MailboxAddress.Parse(address)); return this; }
        public IFluentMail Cc(string address) { _msg.Cc.Add(MailboxAddress.Parse(address)); return this; }
        public IFluentMail Bcc(string address) { _msg.Bcc.Add(MailboxAddress.Parse(address)); return this; }
        public IFluentMail RequestReadReceipt() { _receipt = true; return this; }

        public IFluentAttachment AddVisual(byte[] data) => Add(new FluentAttachment { Data = data, Visual = true });
        public IFluentAttachment AddAttachment(byte[] data) => Add(new FluentAttachment { Data = data });
        public IFluentAttachment AddAttachment(string path) => Add(new FluentAttachment { Data = File.ReadAllBytes(path), FileName = Path.GetFileName(path) });

        private IFluentAttachment Add(FluentAttachment a) { _parts.Add(a); return a; }

        public IMail Create()
        {
            var builder = new BodyBuilder();
            if (_html) builder.HtmlBody = _body; else builder.TextBody = _body;
            foreach (var p in _parts)
            {
                var name = p.FileName ?? (p.Visual ? p.ContentId ?? "image" : "attachment");
                var entity = (p.Visual ? builder.LinkedResources : builder.Attachments).Add(name, p.Data, p.Type());
                if (p.ContentId != null) entity.ContentId = p.ContentId;
            }
            _msg.Body = builder.ToMessageBody();
            if (_receipt && _msg.From.Count > 0) _msg.Headers[HeaderId.DispositionNotificationTo] = _msg.From[0].ToString();
            return new MimeMail(_msg);
        }
    }
}
