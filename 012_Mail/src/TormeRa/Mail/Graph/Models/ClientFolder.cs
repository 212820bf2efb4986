namespace TormeRa.Mail.Graph.Models;

using System.Linq;

/// <summary>
/// Client-side representation of a folder
/// </summary>
public class ClientFolder
{
    /// <summary>
    /// API identifier for the folder
    /// </summary>
    public string Identifier { get; set; }

    /// <summary>
    /// Display name for the folder
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// Parent folder identifier. Null if top-level folder.
    /// </summary>
    public string ParentIdentifier { get; set; }

    /// <summary>
    /// Used to distinguish special folders from user-created folders
    /// If the folder is user-created simply use FolderType.NONE.
    /// </summary>
    public FolderType FolderType { get; set; }

    /// <summary>
    /// Full folder path, e.g. Inbox/Test/SubFolder
    /// </summary>
    public string FullPath { get; set; }

}
