/*
 * Extends the condominium archive document with three read-only names: an additional XML name, a
 * blob file name and a user file name.
 */
namespace TormeRa.Model.Documenti
{
    public interface IDocumentoArchivioXMLConCondominio : IDocumentoArchivioConCondominio
    {
        string XmlAdditionalName { get; }
        string NomeFileBlobXml { get; }
        string NomeFileUtenteXml { get; }
    }
}
