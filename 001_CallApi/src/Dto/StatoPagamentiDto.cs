/*
 * Pairs a ClienteUtenteDto with a list of FatturaAttivaDto invoices.
 */
using System.Collections.Generic;

namespace CallApi.Dto
{
    public class StatoPagamentiDto
    {
        public List<FatturaAttivaDto> ElencoFattureAttiveDto { get; set; }
        public ClienteUtenteDto ClienteDto { get; set; }
    }
}
