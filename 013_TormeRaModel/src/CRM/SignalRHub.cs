/*
 * Picks one of two SignalR hubs; the first member is zero and the default.
 */
namespace TormeRa.Model.CRM {
    public enum SignalRHub {
        Wildix,
        Chat,
    }
}
