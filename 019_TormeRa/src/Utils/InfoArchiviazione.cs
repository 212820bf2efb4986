using System.Collections.Generic;
using System.IO;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Documenti;

namespace TormeRa.Utils
{
    /// <summary>Data of a document to archive (IArchiviatoreDocumenti): what it is, who it concerns, how it was sent.</summary>
    public class InfoArchiviazione
    {
        public DateTime Data { get; set; }
        public string Titolo { get; set; }
        public string Descrizione { get; set; }
        public string Note { get; set; }
        public string NomeFile { get; set; }
        public FileInfo FileInfo { get; set; }
        public Guid IdDoc { get; set; }
        public Soggetto Soggetto { get; set; }
        public Fornitore Fornitore { get; set; }
        public ModalitaArchiviazione InvioModalitaArchiviazione { get; set; }
        public string InvioModalitaRecapito { get; set; }
        public string InvioOperatore { get; set; }
        public DateTime? InvioData { get; set; }
        public List<InfoAllegato> Allegati { get; } = new List<InfoAllegato>();
        /// <summary>How the archiving dialog offers the description; null: editable.</summary>
        public ItemOptions DescrizioneOptions { get; set; }
    }

    /// <summary>How a dialog offers one of its fields.</summary>
    public class ItemOptions
    {
        public bool ReadOnly { get; set; }
    }

    /// <summary>An attachment archived with its document.</summary>
    public class InfoAllegato
    {
        public string Titolo { get; set; }
        public FileInfo FileInfo { get; set; }
        public Guid IdDoc { get; set; }
    }
}
