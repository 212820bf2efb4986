/*
 * Groups FatturaAttivaDto invoices into three lists, generated, coming due and overdue, each of
 * which stays null until it is assigned.
 */
using System.Collections.Generic;

namespace CallApi.Dto
{
    public class ScadenzeFattureDto
    {
        public List<FatturaAttivaDto> FattureGenerate { get; set; }
        public List<FatturaAttivaDto> FattureInScadenza { get; set; }
        public List<FatturaAttivaDto> FattureScadute { get; set; }
    }
}
