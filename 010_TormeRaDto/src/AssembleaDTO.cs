/*
 * Flattens an Assemblea model into a transfer object: its dates, state, billing fields and flags
 * are copied, and nested CondominioDTO and GestioneDTO snapshots are built from the source's
 * Gestione.
 */
using TormeRa.Common;
using TormeRa.Model.Assemblee;
using TormeRa.Model.Gestioni;
using System;

namespace TormeRa.Dto
{
    public class AssembleaDTO : BaseEntityDTO<Guid>
    {
        /// <summary>
        /// Pre-creates empty nested DTOs so that Gestione and Condominio are not null on a freshly
        /// made instance.
        /// </summary>
        public AssembleaDTO()
        {
            Gestione = new GestioneDTO();
            Condominio = new CondominioDTO();
        }

        public AssembleaDTO(Assemblea source)
        {
            Id = source.Id;
            PrimaConvocazioneData = source.PrimaConvocazioneData;
            SecondaConvocazioneData = source.SecondaConvocazioneData;
            DataPreparazione = source.DataPreparazione;
            OggettoConvocazione = source.OggettoConvocazione;
            NoVerbale = source.NoVerbale;
            Stato = source.Stato;
            // Both nested DTOs come from source.Gestione, so the source needs a loaded Gestione
            // with a non-null Condominio, or the nested constructors fail when they dereference
            // it.
            Condominio = new CondominioDTO(source.Gestione.Condominio);
            Gestione = new GestioneDTO(source.Gestione);
            // Only a flag is kept, not the text: null, empty or all-space notes give false.
            NoteCompilate = !string.IsNullOrWhiteSpace(source.Note);
            VerbalePrimaConvocazionePresente = source.VerbalePrimaConvocazionePresente;
            VerbaleSecondaConvocazionePresente = source.VerbaleSecondaConvocazionePresente;
            StatoFatturazione = source.StatoFatturazione;
            NumeroFattura = source.NumeroFattura;
            // WarningSubentro mirrors the source's RiconvocarePerSubentro flag under a different
            // name.
            WarningSubentro = source.RiconvocarePerSubentro;
        }

        public bool NoVerbale { get; set; }
        public DateTime PrimaConvocazioneData { get; set; }
        public DateTime SecondaConvocazioneData { get; set; }
        public DateTime DataPreparazione { get; set; }
        public string OggettoConvocazione { get; set; }
        public GestioneDTO Gestione { get; set; }
        public CondominioDTO Condominio { get; set; }
        public StatoAssemblea Stato { get; set; }
        public bool NoteCompilate { get; set; }
        /// <summary>
        /// With private setters, only the mapping constructor assigns these flags, so they stay
        /// false after the parameterless constructor.
        /// </summary>
        public bool VerbalePrimaConvocazionePresente { get; private set; }
        public bool VerbaleSecondaConvocazionePresente { get; private set; }
        public Common.Enums.TipoFatturazione StatoFatturazione { get; set; }
        public string NumeroFattura { get; set; }
        public bool WarningSubentro { get; set; }
    }
}
