namespace TormeRa.Mail.Graph.Models;

/// <summary>
/// App registration (tenant, client id and secret) and the mailbox it works on; AddressFrom/NameFrom are the sender.
/// </summary>
public class GraphCredentials
{
    public string Username { get; set; }
    public string TenantId { get; set; }
    public string ClientId { get; set; }
    public string ClientSecret { get; set; }
    public string AddressFrom { get; set; }
    public string NameFrom { get; set; }
}
