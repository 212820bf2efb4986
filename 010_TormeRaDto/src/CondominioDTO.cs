/*
 * Copies Id, Codice and Denominazione from a Condominio model into a small DTO; the mapping
 * constructor never sets PEC, so it stays null unless assigned.
 */
using TormeRa.Common;
using TormeRa.Model.Condomini;
using System;

namespace TormeRa.Dto
{
    public class CondominioDTO : BaseEntityDTO<Guid>
    {
        public CondominioDTO() { }

        public CondominioDTO(Condominio source)
        {
            Id = source.Id;
            Codice = source.Codice;
            Denominazione = source.Denominazione;
        }

        public int Codice { get; set; }
        public string Denominazione { get; set; }
        public string PEC { get; set; }
    }
}
