using System;
using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Rate;
using TormeRa.Model.Gestioni.Versamenti;

namespace TormeRa.Reporting.Stampe.Rate.DataSources
{
    /// <summary>
    /// One statement line: either an instalment (Dare) or a payment share (Avere), optionally
    /// merged from several.
    /// </summary>
    public class RigaEstrattocontoDS
    {
        #region Properties
        public DateTime Data { get; set; }
        public string CodiceUnita { get; set; }
        public string Descrizione { get; set; }

        public decimal Avere { get; set; }
        public decimal Dare { get; set; }

        // riferimento a tipi diversi per permettere di stampare anche righe della gestione (non ho creato una super classe)
        public Gestione Gestione { get; set; }
        /// <summary>
        /// Only one of Rata and RipartizioneVersamento is set on unmerged rows; merged rows have
        /// neither.
        /// </summary>
        public Rata Rata { get; set; }
        public RipartizioneVersamento RipartizioneVersamento { get; set; }
        #endregion
    }
}
