/*
 * Kind of change an audit entry records: insert (zero), update or delete.
 */
using TormeRa.Model.Anagrafiche;

namespace TormeRa.Model.Audit {
    public enum AuditOperazione {
        Insert,
        Update,
        Delete
    }
}
