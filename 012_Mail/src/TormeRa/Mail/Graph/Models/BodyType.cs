namespace TormeRa.Mail.Graph.Models;

/// <summary>
/// Graph known values include: Text, Html
/// </summary>
public enum BodyType
{
    /// <summary>
    /// Zero is Text, so an unset body type defaults to plain text.
    /// </summary>
    Text=0,
    Html=1
}
