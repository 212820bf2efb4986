using TormeRa.Model.Assemblee;
using TormeRa.Model.Gestioni;
using System;
using System.Collections.Generic;

namespace TormeRa.Dto.Assemblee.AssembleaOffline
{
    /// <summary>
    /// Minutes and roll call of a meeting held offline, sent as a single payload.
    /// </summary>
    public class VerbaleAssembleaOfflineDTO
    {
        public VerbaleAssembleaOfflineDTO()
        {
            Presenze = new List<PresenzaSoggettoDTO>();
        }

        public Guid IdAssemblea { get; set; }

        public string Presidente { get; set; }

        public string Segretario { get; set; }

        public bool AppelloCompletato { get; set; }

        public List<PresenzaSoggettoDTO> Presenze { get; set; }

        /// <summary>
        /// Minutes document encoded as Base64 text so it travels inside the JSON payload.
        /// </summary>
        public string VerbalePrimaConvocazioneBase64 { get; set; }

        public string VerbaleSecondaConvocazioneBase64 { get; set; }
    }

    /// <summary>
    /// Attendance of one subject, identified by Id rather than by object reference.
    /// </summary>
    public class PresenzaSoggettoDTO
    {
        public PresenzaSoggettoDTO()
        {
            // Initialised so that an empty roll call serialises as an empty list rather than null.
            Unita = new List<RuoloVotazioneUnitaDTO>();
        }

        public Guid IdSoggetto { get; set; }

        public string Delegato { get; set; }

        public StatoPresenza StatoPresenza { get; set; }

        /// <summary>
        /// IdUnita-Millesimi
        /// </summary>
        public List<RuoloVotazioneUnitaDTO> Unita { get; set; }
    }

    /// <summary>
    /// Per-unit voting data keyed by Id, mirroring RigaAppelloUnita.
    /// </summary>
    public class RuoloVotazioneUnitaDTO
    {
        public Guid IdUnita { get; set; }

        public decimal Millesimi { get; set; }

        /// <summary>
        /// Indica se la prima colonna "Conduzione" è stata flaggata.
        /// </summary>
        public bool DelibereConduzione { get; set; }

        /// <summary>
        /// Indica se la prima colonna "Ordinaria" è stata flaggata.
        /// </summary>
        public bool DelibereOrdinarie { get; set; }

        /// <summary>
        /// Indica se la prima colonna "Straordinaria" è stata flaggata.
        /// </summary>
        public bool DelibereStraordinarie { get; set; }

        public decimal Ruolo { get; set; }

        public RuoloIntestatario TipoRuolo { get; set; }

    }
}
