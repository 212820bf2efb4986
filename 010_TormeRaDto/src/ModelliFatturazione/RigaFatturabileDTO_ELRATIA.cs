/*
 * Describes one billable row: the condominium, studio, article and subject it concerns, its amount
 * and quantity, its section type and reference data. A row is created empty or copied from another
 * row, and Quantita reads an unset zero as one.
 */
using System;
using System.Collections.Generic;
using TormeRa.Common.Enums;

namespace TormeRa.Dto.ModelliFatturazione
{
    public class RigaFatturabileDTO_ELRATIA
    {
        public RigaFatturabileDTO_ELRATIA()
        {
        }

        /// <summary>
        /// Copies only the two names, the article name, Note, Tipo and IdRiga; every other property
        /// keeps its default, so a copy reads Importo 0, Quantita 1, null ids and new empty lists.
        /// A null source throws NullReferenceException.
        /// </summary>
        public RigaFatturabileDTO_ELRATIA(RigaFatturabileDTO_ELRATIA source)
        {
            this.DenominazioneCondominio = source.DenominazioneCondominio;
            this.DenominazioneStudio     = source.DenominazioneStudio;
            this.DenominazioneArticolo   = source.DenominazioneArticolo;
            this.Note                    = source.Note;
            this.Tipo                    = source.Tipo;
            this.IdRiga                  = source.IdRiga;
        }

        public string DenominazioneCondominio { get; set; }
        public string IdCondominio            { get; set; }
        public string IdStudio                { get; set; }
        public string DenominazioneStudio     { get; set; }
        public string DenominazioneArticolo   { get; set; }
        public string IdArticolo              { get; set; }
        public decimal Importo                { get; set; }
        private int _Quantita                 { get; set; }
        /// <summary>
        /// Zero stands for "not set": a new row or a stored 0 reads back as 1, a stored 3 reads 3,
        /// and a negative value such as -2 passes through unchanged.
        /// </summary>
        public int Quantita
        {
            get
            {
                if (this._Quantita != 0) return this._Quantita;
                else
                    return 1;
            }
            set => _Quantita = value;
        }

        public string            IdProspetto { get; set; }
        public string            Note        { get; set; }
        public TipoSezione       Tipo        { get; set; }
        public string            IdRiga      { get; set; }
        /// <summary>
        /// These three lists start empty, so a new row can be added to without a null check.
        /// </summary>
        public List<string>      ElencoSoggetti { get; set; } = new List<string>();
        public List<string>      IdArticoli{ get; set; } = new List<string>();
        public List<string>      IdProspetti { get; set; } = new List<string>();
        public string            Soggetto    { get; set; }
        public string            IdSoggetto  { get; set; }
        public string            Descrizione { get; set; }
        public string            Data        { get; set; }
        public int               Anno        { get; set; }
        /// <summary>
        /// Nullable, unlike the string Data above, so a missing reference date stays null.
        /// </summary>
        public DateTime?         DataRiferimento { get; set; }
    }
}
