/*
 * How a mailbox authenticates: basic credentials, OAuth, or Microsoft OAuth; Basic is zero.
 */
namespace TormeRa.Model.CRM {
    public enum EmailAuthorizationType {
        Basic,
        OAuth,
        OAuth_Microsoft,
    }
}
