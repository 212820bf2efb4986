/*
 * An archive document that also exposes a read-only temporary file name.
 */
namespace TormeRa.Model.Documenti
{
    public interface IDocumentoArchivioTemporaneo : IDocumentoArchivio
    {
        string NomeFileTemporaneo { get; }
    }
}
