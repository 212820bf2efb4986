/*
 * Mutable attachment holding a file name and its raw bytes, implementing the read-only
 * IAllegatoDTO contract.
 */
using CallApi.Dto.Interfaces;

namespace CallApi.Dto
{
    public class AllegatoDTO : IAllegatoDTO
    {
        public byte[] Contenuto { get; set; }
        public string Nome { get; set; }
    }
}
