/*
 * Maps a ModelloAc to a DTO: NumeroFornitori and ImportoTotale are derived from its Righe, and
 * each row, together with its invoices, becomes a RigaModelloAcDTO.
 */
using TormeRa.Model.AgenziaEntrate.AC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.Dto
{
    public class ModelloAcDTO : BaseEntityDTO<Guid>
    {
        public ModelloAcDTO()
        {
            Condominio = new CondominioDTO();
        }

        public ModelloAcDTO(ModelloAc source) : this()
        {
            Id = source.Id;
            DataGenerazione = source.DataGenerazione;
            Anno = source.Anno;
            // Counts rows, so a repeated name counts twice; ImportoTotale sums row Importo, e.g.
            // 100.00 and 250.50 give 350.50, and no rows give 0.
            NumeroFornitori = source.Righe.Count;
            ImportoTotale = source.Righe.Sum(x => x.Importo);
            Inviato = source.Inviato;
            Bloccato = source.Bloccato;
            StatoFatturazione = source.StatoFatturazione;
            NumeroFattura = source.NumeroFattura;
            Condominio = new CondominioDTO(source.Condominio);

            // Fornitori is created only here, so after the parameterless constructor it stays
            // null.
            Fornitori = new List<RigaModelloAcDTO>();
            foreach (var riga in source.Righe)
            {
                Fornitori.Add(new RigaModelloAcDTO(riga));
            }
        }

        public DateTime DataGenerazione { get; set; }
        public int Anno { get; set; }
        public CondominioDTO Condominio { get; set; }
        public bool Inviato { get; set; }
        public bool Bloccato { get; set; }
        public int NumeroFornitori { get; set; }
        public decimal ImportoTotale { get; set; }
        public List<RigaModelloAcDTO> Fornitori { get; set; }
        public Common.Enums.TipoFatturazione StatoFatturazione { get; set; }
        public string NumeroFattura { get; set; }
    }
}
