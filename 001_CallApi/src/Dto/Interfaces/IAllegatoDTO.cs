/*
 * Read-only view of an attachment as a file name plus its byte content.
 */
namespace CallApi.Dto.Interfaces
{
    public interface IAllegatoDTO
    {
        byte[] Contenuto { get; }
        string Nome { get; }
    }
}
