/*
 * Adds a read-only Guid identifier to an exportable document.
 */
using System;

namespace TormeRa.Model.Documenti
{
    public interface IDocumentoArchivio : IDocumentoEsportabile
    {
        Guid IdDoc { get; }
    }
}
