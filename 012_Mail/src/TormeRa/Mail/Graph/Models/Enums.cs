namespace TormeRa.Mail.Graph.Models;

/// <summary>
/// Values are spaced apart and are not sequential, so switch on the names rather than on the order.
/// </summary>
public enum FolderType
{
    /// <summary>
    /// Zero is Inbox, so a default-initialized FolderType reads as Inbox, not NONE.
    /// </summary>
    INBOX = 0,
    NONE = 10,
    SENT = 15,
    DRAFTS = 20,
    ARCHIVE = 30,
    SPAM = 40,
    TRASH = 50,
}

/// <summary>
/// Graph known values: created, updated, or deleted
/// </summary>
public enum GraphSubscriptionChangeType
{
    /// <summary>
    /// An object was created or moved to this folder path.
    /// </summary>
    [System.ComponentModel.Description("created")]
    Created,
    /// <summary>
    /// An object's resource data was updated including moves on the same folder path.
    /// </summary>
    [System.ComponentModel.Description("updated")]
    Updated,

    /// <summary>
    /// An object was deleted or moved but the subscription's read relationship grant does not have access to the destination.
    /// </summary>
    [System.ComponentModel.Description("deleted")]
    Deleted
}

/// <summary>
/// Message flags relevant infos
/// </summary>
public enum MessageFlags
{
    /// <summary>
    /// Default value
    /// </summary>
    None=0,
    /// <summary>
    /// '\\SEEN': The message has been read.
    /// </summary>
    Seen = 1
}
