/*
 * Contract for an email message with body text, an HTML flag, attachments and blind-copy
 * addresses, where both lists are get-only.
 */
using System.Collections.Generic;

namespace CallApi.Dto.Interfaces
{
    public interface ISuiteEmailMessageDTO
    {
        bool IsHtmlEmail { get; set; }
        string BodyText { get; set; }
        List<IAllegatoDTO> AllAttachments { get;}
        List<string> Bcc { get;}
    }
}
