/*
 * Carries the data of a credit's assignee: name, tax code, acceptance and option dates, flags for
 * accepted and assigned credit, and the discount.
 */
using System;

namespace TormeRa.Dto.ModelliFatturazione
{
    public class CessionarioDto: BaseEntityDTO<Guid>
    {
        public string DenominazioneCesionario { get; set; }
        public string CodiceFiscaleCessionario { get; set; }
        /// <summary>
        /// Dates and Sconto are plain strings, so no date format or numeric range is enforced by
        /// this class.
        /// </summary>
        public string DataAccettazione { get; set; }
        public bool CreditoAccettato { get; set; }
        public bool CreditoCeduto { get; set; }
        public string Sconto { get; set; }
        public string CessioneA { get; set; }
        public string DataEsercizioOpzione { get; set; }
    }
}
