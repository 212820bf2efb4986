/*
 * DocumentoFattura is a persistent invoice document of a StudioAmministratori that implements the
 * archive and export interfaces directly on TrackedEntity, without the DocumentoArchivio base.
 * Instead of stored name and IdDoc fields it derives them: IdDoc is the record Id and the exported
 * file name comes from protocol year, number and extension. Properties use SetPropertyValue,
 * except EsisteRegistrazione.
 */
using TormeRa.Common;
using TormeRa.Common.Attributes;
using TormeRa.Common.Extensions;
using TormeRa.Model.Studi;
using DevExpress.Xpo;
using FluentValidation;
using FluentValidation.Attributes;
using System;

namespace TormeRa.Model.Documenti
{
    [FluentValidation.Attributes.Validator(typeof(DocumentoFatturaValidator))]
    /// <summary>
    /// Rappresenta un DocumentoFattura di uno studio amministratori
    /// </summary>
    public class DocumentoFattura : TrackedEntity<Guid>, IDocumentoArchivio, IDocumentoEsportabile
    {
        #region Campi privati
        private StudioAmministratori _studio;
        private string _nomeFileOriginale;
        private int _annoProtocollo;
        private int _numeroProtocollo;
        private string _estensioneFile;
        private StatoRecogniform _statoRecogniform;
        private bool _protocollazioneVirtuale;
        #endregion Campi privati

        public DocumentoFattura() : base() { }
        public DocumentoFattura(Session session) : base(session) { }
        /// <summary>
        /// Studio a cui appartiene esegue il salvataggio
        /// </summary>
        [DisplayName("Studio"), Association("StudioAmministratori-DocumentoFattura")]
        public StudioAmministratori Studio
        {
            get => _studio;
            set => SetPropertyValue(nameof(Studio), ref _studio, value);
        }
        /// <summary>
        /// Nome del file originario
        /// </summary>
        [DisplayName("NomeFileOriginale")]
        public string NomeFileOriginale
        {
            get => _nomeFileOriginale;
            set => SetPropertyValue(nameof(NomeFileOriginale), ref _nomeFileOriginale, value);
        }
        /// <summary>
        /// Anno del protocollo
        /// </summary>
        [DisplayName("AnnoProtocollo")]
        public int AnnoProtocollo
        {
            // The year and the number together form the exported file name below.
            get => _annoProtocollo;
            set => SetPropertyValue(nameof(AnnoProtocollo), ref _annoProtocollo, value);
        }
        /// <summary>
        /// Numero del protocollo
        /// </summary>
        [DisplayName("NumeroProtocollo")]
        public int NumeroProtocollo
        {
            get => _numeroProtocollo;
            set => SetPropertyValue(nameof(NumeroProtocollo), ref _numeroProtocollo, value);
        }
        /// <summary>
        /// Estensione del file
        /// </summary>
        [DisplayName("EstensioneFile")]
        public string EstensioneFile
        {
            get => _estensioneFile;
            set => SetPropertyValue(nameof(EstensioneFile), ref _estensioneFile, value);
        }
        /// <summary>
        /// Stato della analisi Recognifor
        /// </summary>
        public StatoRecogniform StatoRecogniform
        {
            get => _statoRecogniform;
            set => SetPropertyValue(nameof(StatoRecogniform), ref _statoRecogniform, value);
        }
        /// <summary>
        /// Protocollazione Virtuale
        /// </summary>
        [System.ComponentModel.DisplayName("ProtocollazioneVirtuale")]
        public bool ProtocollazioneVirtuale
        {
            get => _protocollazioneVirtuale;
            set => SetPropertyValue(nameof(ProtocollazioneVirtuale), ref _protocollazioneVirtuale, value);
        }

        /// <summary>
        /// Export folder is a two-level relative path with a backslash separator, unlike the single
        /// folder of Documento.
        /// </summary>
        public string GetCartellaEsportazione()
        {
            return @"Download\Fatture";
        }

        /// <summary>
        /// The record key doubles as the storage identifier, so no separate Guid is generated here
        /// as DocumentoArchivio does in AfterConstruction.
        /// </summary>
        public Guid IdDoc => Id;

        /// <summary>
        /// No dot is inserted, so EstensioneFile must carry its own; with year Y, number 42 and
        /// '.pdf' the text is 'Y-42.pdf' before SafeRemoveFileNameInvalidChars runs.
        /// NomeFileOriginale is not used here.
        /// </summary>
        public string NomeFileConEstensione => $"{AnnoProtocollo}-{NumeroProtocollo}{EstensioneFile}".SafeRemoveFileNameInvalidChars();

        /// <summary>
        /// Plain auto-property set without SetPropertyValue, so assigning it raises no XPO property
        /// change notification.
        /// </summary>
        public bool EsisteRegistrazione { get; set; }
    }

    /// <summary>
    /// Classe validazione attivamente DocumentoFattura
    /// </summary>
    public class DocumentoFatturaValidator : FluentValidation.AbstractValidator<DocumentoFattura>
    {
        /// <summary>
        /// No rules are added, so this validator accepts every instance.
        /// </summary>
        public DocumentoFatturaValidator()
        {
        }
    }

    
}
