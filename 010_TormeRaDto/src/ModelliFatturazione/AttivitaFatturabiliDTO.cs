/*
 * Carries one billable activity: the condominium, studio and subject it belongs to, descriptive
 * text such as operator, contact and notes, and twenty lists of RigaFatturabileDTO_ELRATIA rows,
 * one list per kind of billable item such as models, reminders, meetings, readings, claims and
 * payment slips. The class only carries these rows; nothing here fills, filters or totals the
 * lists. Each row it holds reads a Quantita of at least one unless set otherwise, so a total built
 * over these lists counts an unset row once.
 */
using System;
using System.Collections.Generic;

namespace TormeRa.Dto.ModelliFatturazione
{
    /// <summary>
    /// Derives from BaseEntityDTO with Guid as its type argument, while the condominium, studio and
    /// subject ids below are held as plain strings.
    /// </summary>
    public class AttivitaFatturabiliDTO : BaseEntityDTO<Guid>
    {
        public string DenominazioneCondominio { get; set; }
        public string IdCondominio { get; set; }
        public string IdStudio { get; set; }
        public string DenominazioneStudio { get; set; }
        public string DenominazioneSoggetto { get; set; }
        public string Descrizione { get; set; }
        public string Referente { get; set; }
        public string Operatore { get; set; }
        public string TipologiaAttivita { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an instance whose date is never assigned holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DataInserimento { get; set; }
        public string IdSoggetto { get; set; }

        /// <summary>
        /// Every list starts as an empty list rather than null, so callers can Add to it or
        /// enumerate it without a null check; assigning through the public setter can still replace
        /// it with null.
        /// </summary>
        public List<RigaFatturabileDTO_ELRATIA> Modelli770DF { get; set; }             = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> ModelliACDF { get; set; }              = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> ModelliCBIDF { get; set; }             = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> ModelliCUDF { get; set; }              = new List<RigaFatturabileDTO_ELRATIA>();
        /// <summary>
        /// Reminders are kept as three separate lists, PrimiSollecitiDF, SecondiSollecitiDF and
        /// SollecitiSuccDF, rather than one list with a stage field.
        /// </summary>
        public List<RigaFatturabileDTO_ELRATIA> PrimiSollecitiDF { get; set; }         = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> SecondiSollecitiDF { get; set; }       = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> SollecitiSuccDF { get; set; }          = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> CertificazioniDetrazioneFiscaleDF { get; set; } = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> ModelliF24DF { get; set; }             = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Assemblee { get; set; }                = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Letture { get; set; }                  = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Sinistri { get; set; }                 = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Subentri { get; set; }                 = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> DilazioniCondomini { get; set; }       = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Interventi { get; set; }               = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> MAV { get; set; }                      = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Bollettini896 { get; set; }            = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> PraticheLegali { get; set; }           = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Intestatari { get; set; }              = new List<RigaFatturabileDTO_ELRATIA>();
        public List<RigaFatturabileDTO_ELRATIA> Documenti { get; set; }                = new List<RigaFatturabileDTO_ELRATIA>();

    }
}
