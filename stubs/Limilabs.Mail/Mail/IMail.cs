// Stand-in for Limilabs Mail.dll: a built e-mail message, over MimeKit's MimeMessage.
using Limilabs.Mail.Headers;
using MimeKit;
using MimeKit.Text;

namespace Limilabs.Mail
{
    /// <summary>
    /// Only the To list and GetTextFromHtml are exposed here; Mail.dll's IMail also gives the
    /// subject, sender, bodies and attachments.
    /// </summary>
    public interface IMail
    {
        IList<MailBox> To { get; }
        string GetTextFromHtml();
    }

    internal sealed class MimeMail : IMail
    {
        public MimeMail(MimeMessage message)
        {
            Message = message;
            To = message.To.Mailboxes.Select(m => new MailBox(m.Address, m.Name)).ToList();
        }

        public MimeMessage Message { get; }
        public IList<MailBox> To { get; }

        /// <summary>The HTML body as plain text (the text body when there is no HTML).</summary>
        public string GetTextFromHtml()
        {
            if (Message.HtmlBody == null) return Message.TextBody ?? "";
            var text = new System.Text.StringBuilder();
            var skip = false;
            var tokenizer = new HtmlTokenizer(new System.IO.StringReader(Message.HtmlBody));
            while (tokenizer.ReadNextToken(out var token))
            {
                if (token is HtmlDataToken data && !skip) text.Append(data.Data);
                else if (token is HtmlTagToken tag)
                {
                    if (tag.Id == HtmlTagId.Script || tag.Id == HtmlTagId.Style) skip = !tag.IsEndTag;
                    else if (tag.Id == HtmlTagId.Br || (tag.IsEndTag && (tag.Id == HtmlTagId.P || tag.Id == HtmlTagId.Div || tag.Id == HtmlTagId.TR || tag.Id == HtmlTagId.LI)))
                        text.Append('\n');
                }
            }
            return System.Text.RegularExpressions.Regex.Replace(text.ToString(), "[ \t]+", " ").Trim();
        }
    }
}
