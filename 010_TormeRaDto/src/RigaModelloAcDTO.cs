/*
 * Converts a RigaModelloAc and each of its Fatture into DTOs, giving ModelloAcDTO one row with its
 * own DatiFatturaModelloAcDTO list.
 */
using TormeRa.Model.AgenziaEntrate.AC;
using System;
using System.Collections.Generic;

namespace TormeRa.Dto
{
    public class RigaModelloAcDTO : BaseEntityDTO<Guid>
    {
        public string Cognome { get; set; }
        public string Nome { get; set; }
        public decimal Importo { get; set; }

        public List<DatiFatturaModelloAcDTO> Fatture { get; set; }

        /// <summary>
        /// Only a source row can build this type, since it has no parameterless constructor;
        /// CognomeDenominazione becomes Cognome, and Fatture is a new list that is empty when the
        /// source has none.
        /// </summary>
        public RigaModelloAcDTO(RigaModelloAc source)
        {
            Id = source.Id;
            Cognome = source.CognomeDenominazione;
            Nome = source.Nome;
            Importo = source.Importo;
            Fatture = new List<DatiFatturaModelloAcDTO>();
            foreach (var fattura in source.Fatture)
            {
                Fatture.Add(new DatiFatturaModelloAcDTO(fattura));
            }
        }
    }

    public class DatiFatturaModelloAcDTO : BaseEntityDTO<Guid>
    {
        public DateTime DataFattura { get; set; }
        public string NumeroFattura { get; set; }
        public decimal Importo { get; set; }
        public string Protocollo { get; set; }

        /// <summary>
        /// Copies the date, number, amount and Protocollo one to one; like the row DTO, it needs a
        /// non-null source.
        /// </summary>
        public DatiFatturaModelloAcDTO(DatiFatturaModelloAc source)
        {
            Id = source.Id;
            DataFattura = source.DataFattura;
            NumeroFattura = source.NumeroFattura;
            Importo = source.Importo;
            Protocollo = source.Protocollo;
        }
    }
}
