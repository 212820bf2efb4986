namespace TormeRa.Mail.Graph.Models;

/// <summary>
/// A single address with an optional display name.
/// </summary>
public class ClientMailbox
{
    /// <summary>
    /// The display name to show for the email address
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The email address of the recipient.
    /// </summary>
    public string Email { get; set; }

    /// <summary>
    /// The complete email, i.e. name + email
    /// </summary>
    public string CompleteEmail
    {
        get { return $"\"{Name}\" <{Email}>"; }
    }


}
