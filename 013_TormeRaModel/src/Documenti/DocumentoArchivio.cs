using TormeRa.Common;
using TormeRa.Common.Extensions;
using DevExpress.Xpo;
using FluentValidation;
using System;
using TormeRa.Common.Interfaces;

namespace TormeRa.Model.Documenti
{

    /// <summary>
    /// Classe base dei documenti archiviati su DB e su AWS
    /// </summary>
    public abstract class DocumentoArchivio : TrackedEntity<Guid>, IDocumentoArchivioTemporaneo, IDocumentoArchivio, IDocumentoEsportabile, ILookupItem
    {

        private string _nomeFile;
        private string _estensione;
        private long _dimensione;
        private Guid _idDoc;
        public abstract string GetCartellaEsportazione();

        /// <summary>
        /// Costruttore di default
        /// </summary>
        public DocumentoArchivio() : base() { }

        /// <summary>
        /// Costruttore che richiede una sessione di lavoro
        /// </summary>
        public DocumentoArchivio(Session session) : base(session) { }
        /// <summary>
        /// Nome del file
        /// </summary>
        [Size(400), DisplayName("NomeFile")]
        public string NomeFile
        {
            get => _nomeFile;
            set => SetPropertyValue(nameof(NomeFile), ref _nomeFile, value);
        }
        /// <summary>
        /// Estensione del file
        /// </summary>
        [Size(20), DisplayName("Estensione")]
        public string Estensione
        {
            get => _estensione;
            set => SetPropertyValue(nameof(Estensione), ref _estensione, value);
        }
        /// <summary>
        /// Imdimensione del file in Bytes
        /// </summary>
        [DisplayName("Dimensione")]
        public long Dimensione
        {
            get => _dimensione;
            set => SetPropertyValue(nameof(Dimensione), ref _dimensione, value);
        }
        /// <summary>
        /// Nome per l'archiviazione dei documenti sul server AWS S3
        /// </summary>
        [System.ComponentModel.DisplayName("IdDoc")]
        public Guid IdDoc
        {
            get=>_idDoc;
            set => SetPropertyValue(nameof(IdDoc), ref _idDoc, value);
        }
        /// <summary>
        /// Restituisce la dimensione del file in formato libero
        /// </summary
        public string DimensioneF => Dimensione.ToFileSize();
        /// <summary>
        /// Restituisce il nome del file con l'estensione
        /// </summary
        public string NomeFileConEstensione => GetNomeFile();
        /// <summary>
        /// Restituisce il nome del file con l'estensione
        /// </summary
        public string GetNomeFile()
        {
            // Estensione is appended as is, so it must include the leading dot; invalid file-name
            // characters are removed from the joined result.
            return $"{NomeFile}{Estensione}".SafeRemoveFileNameInvalidChars();
        }

        /// <summary>
        /// Nome del file temporaneo
        /// </summary
        [NonPersistent]
        public string NomeFileTemporaneo { get; set; }
        /// <summary>
        /// Inizializza l'oggetto dopo che viene creato
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Every new archive document gets a fresh storage id at creation; objects loaded from
            // the database keep the stored one.
            IdDoc = Guid.NewGuid();
        }

        public string DescrizioneLookup => NomeFileConEstensione;
    }
}
