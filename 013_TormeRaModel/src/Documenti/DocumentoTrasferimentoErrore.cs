/*
 * Persistent record of one document transfer, copying the document's identifiers, file name,
 * source condominium and target database name as plain values rather than references.
 */
using System;
using TormeRa.Common;
using TormeRa.Common.Interfaces;
using DevExpress.Xpo;

namespace TormeRa.Model.Documenti
{
    public class DocumentoTrasferimentoErrore : TrackedEntity<Guid>, ILookupItem
    {
        public DocumentoTrasferimentoErrore() : base() { }
        public DocumentoTrasferimentoErrore(Session session) : base(session) { }
        public Guid DocumentoId { get; set; }
        public string DocumentoIdDoc { get; set; }
        public string DocumentoNomeFileConEstensione { get; set; }
        public DateTime TimeStampTransfer { get; set; }
        public bool Transferred { get; set; }
        public string SessionId { get; set; }
        public Guid CondominioFromId { get; set; }
        public string CondominioFromName { get; set; }
        public string DatabaseToName { get; set; }
        /// <summary>
        /// The format specifier begins with a space, so the text starts with a space; CreatedBy
        /// comes from TrackedEntity.
        /// </summary>
        public string DescrizioneLookup => $"{TimeStampTransfer: dd/MM/yyyy HH:mm} - {DatabaseToName} ({CreatedBy})";
    }
}
