/*
 * Data holder for a client user: id, registration flag, token and portal link.
 */
using System;

namespace CallApi.Dto
{
    public class ClienteUtenteDto
    {
        public Guid Id { get; set; }

        public bool IsRegistrato { get; set; }

        public string Token { get; set; }

        public string LinkAccessoPortaleChp { get; set; }
    }
}
