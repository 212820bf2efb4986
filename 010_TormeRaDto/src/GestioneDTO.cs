/*
 * Copies a Gestione model's Id, Inizio and Fine bounds, its three description variants, state and
 * type into a flat DTO.
 */
using TormeRa.Model.Gestioni;
using System;

namespace TormeRa.Dto
{
    public class GestioneDTO : BaseEntityDTO<Guid>
    {
        public GestioneDTO() { }

        /// <summary>
        /// Chains to the empty constructor, which sets nothing, then copies field by field; every
        /// line dereferences source, so it must not be null.
        /// </summary>
        public GestioneDTO(Gestione source) : this()
        {
            Id = source.Id;
            Inizio = source.Inizio;
            Fine = source.Fine;
            Descrizione = source.Descrizione;
            DescrizioneBreve = source.DescrizioneBreve;
            DescrizioneLookup = source.DescrizioneLookup;
            Stato = source.Stato;
            Tipo = source.Tipo;
        }

        public DateTime Inizio { get; set; }
        public DateTime Fine { get; set; }
        public string Descrizione { get; set; }
        public string DescrizioneBreve { get; set; }
        public string DescrizioneLookup { get; set; }
        public StatoGestione Stato { get; set; }
        public TipoGestione Tipo { get; set; }
    }
}
