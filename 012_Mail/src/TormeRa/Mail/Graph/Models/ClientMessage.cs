using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Mail.Graph.Models;
/// <summary>
/// Client-side representation of a message, independent of the transport it was read from.
/// </summary>
public class ClientMessage
{
    /// <summary>
    /// MessageId unique.
    /// </summary>
    public string MessageId { get; set; }

    /// <summary>
    /// Determines whether the message has been seen.
    /// </summary>
    public bool Seen { get; set; }

    /// <summary>
    /// Subject of the message.
    /// </summary>
    public string Subject { get; set; }

    /// <summary>
    /// BodyContentType can be bot TEXT and HTML.
    /// </summary>
    public BodyType BodyContentType { get; set; }

    /// <summary>
    /// If BodyContentType is HTML will be HTML code.
    /// </summary>
    public string BodyText { get; set; }

    /// <summary>
    /// Contains a preview of the body.
    /// </summary>
    public string BodyPreview { get; set; }

    /// <summary>
    /// List of senders.
    /// </summary>
    public List<ClientMailbox> From { get; set; }

    /// <summary>
    /// List of recipients.
    /// </summary>
    public List<ClientMailbox> To { get; set; }

    /// <summary>
    /// List of CC recipients.
    /// </summary>
    public List<ClientMailbox> Cc { get; set; }

    /// <summary>
    /// List of BCC recipients.
    /// </summary>
    public List<ClientMailbox> Bcc { get; set; }

    /// <summary>
    /// Message's date
    /// </summary>
    public DateTime? Date { get; set; }

    /// <summary>
    /// List of attachments.
    /// </summary>
    public List<ClientAttachment> Attachments { get; set; }

    /// <summary>
    /// Determines if the sender of the message wants a read receipt when the message is read.
    /// </summary>
    public bool IsReadReceiptRequested { get; set; }

    /// <summary>
    /// Builds one string from date, subject, senders, recipients and Cc, with no separator between
    /// the parts, so adjacent values run together.
    /// </summary>
    public string GetConcatenatedMessageProperties()
    {
        // Empty only when Subject, Cc, From and To are all null; Date and Bcc alone never make it
        // non-empty, and an empty list still counts as present.
        var toReturn = Subject == null && Cc == null && From == null && To == null
            ? string.Empty
            : $"{Date?.ToString("dd/MM/yyyy HH:mm:ss")}{Subject}{(From != null && From.Any() ? string.Join(", ", From.Select(x => x.CompleteEmail)) : "")}{(To != null && To.Any() ? string.Join(", ", To.Select(x => x.CompleteEmail)) : "")}{(Cc != null && Cc.Any() ? string.Join(", ", Cc.Select(x => x.CompleteEmail)) : "")}";

        // For Date 05/03/2024 09:07:00, Subject "Hi" and no addresses, this returns "05/03/2024
        // 09:07:00Hi".
        return toReturn;
    }
}
