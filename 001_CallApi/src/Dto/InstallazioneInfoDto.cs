/*
 * Pairs a database name with an installation Guid; the only constructor requires both values.
 */
using System;

namespace CallApi.Dto
{
    public class InstallazioneInfoDto
    {
        public InstallazioneInfoDto(string nomeDatabase, Guid idInstallazione)
        {
            NomeDatabase = nomeDatabase;
            Id = idInstallazione;
        }

        public string NomeDatabase { get; set; }
        
        public Guid Id { get; set; }
    }
}
