/*
 * Non-persistent XPO object keyed by a Guid, matching rows that return only a document Id.
 */
using System;
using DevExpress.Xpo;

namespace TormeRa.Model.Documenti.DTO
{
    [NonPersistent]
    public class DocumentoArchivioQueryView :XPLiteObject
    {
        public DocumentoArchivioQueryView(Session session) : base(session) { }
        [Key]
        public Guid Id { get; set; }
    }
}
