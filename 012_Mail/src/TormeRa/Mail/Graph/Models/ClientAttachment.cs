namespace TormeRa.Mail.Graph.Models;

/// <summary>
/// Client-side representation of a file attachment; Content is null when only the list was asked for.
/// </summary>
public class ClientAttachment
{
    public string FileName { get; set; }
    public string ContentType { get; set; }
    public int Size { get; set; }
    public byte[] Content { get; set; }
    public bool IsInline { get; set; }
    public string ContentId { get; set; }
}
