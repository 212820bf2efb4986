/*
 * Holds print configurations that pair a study or condominium with a recipient list and a
 * ProcessoStampaDialog, plus an in-memory document template. A template is built either from a
 * stored ModelloDocumento or from raw bytes. CombinaModelloConCartaIntestata can then replace the
 * template's OpenXml bytes with a letterhead document that has the template's content inserted at
 * a placeholder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TormeRa.Common;
using TormeRa.Core;
using TormeRa.Core.Logging;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Condomini;
using TormeRa.Model.Modelli;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ProcessoStampa;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;

namespace TormeRa.Reporting.MODELLI
{
    public class ConfigComunicazioneStudioDestinatario
    {
        public StudioAmministratori Studio { get; set; }
        public List<IDestinatarioReport> Destinatari { get; set; }
        public ProcessoStampaDialog ProcessoStampaDialog { get; set; }
    }

    public class ConfigComunicazioneSoggetto
    {
        public Condominio Condominio { get; set; }
        public List<Soggetto> Destinatari { get; set; }
        public ProcessoStampaDialog ProcessoStampaDialog { get; set; }
    }

    public class ConfigComunicazioneStudioSoggetto
    {
        public StudioAmministratori Studio { get; set; }
        public List<Soggetto> Destinatari { get; set; }
        public ProcessoStampaDialog ProcessoStampaDialog { get; set; }
    }

    public class ModelloDocumentoTmp
    {
        private static readonly ILog Log = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// Wraps a stored model: the identity, text, document bytes, audit fields and generation
        /// mode are taken from it, and the category is set to Utente.
        /// </summary>
        public ModelloDocumentoTmp(ModelloDocumento modello)
        {
            this.Id = modello.Id;
            this.Modello = modello;
            this.Descrizione = modello.Descrizione;
            this.DocumentData = modello.StreamData;
            this.Categoria = CategoriaModello.Utente;
            this.UpdatedBy = modello.UpdatedBy;
            this.Updated = modello.Updated;
            this.ModalitaGenerazione = modello.ModalitaGenerazione;
        }

        /// <summary>
        /// Builds a template from raw bytes: Id is Guid.Empty, the category is Predefinito, Updated
        /// is null, and Modello stays unset.
        /// </summary>
        public ModelloDocumentoTmp(string descrizione, byte[] documentData, ModalitaGenerazione modalitaGenerazione)
        {
            this.Id = Guid.Empty;
            this.Descrizione = descrizione;
            this.Categoria = CategoriaModello.Predefinito;
            this.DocumentData = documentData;
            this.UpdatedBy = "SISTEMA";
            this.Updated = null;
            this.ModalitaGenerazione = modalitaGenerazione;
        }

        public Guid Id { get; set; }

        public CategoriaModello Categoria { get; set; }

        public string Descrizione { get; set; }

        public byte[] DocumentData { get; set; }

        public string UpdatedBy { get; set; }

        public DateTime? Updated { get; set; }
        
        /// <summary>
        /// Stays null when the byte-array constructor is used.
        /// </summary>
        public ModelloDocumento Modello { get; set; }

        public ModalitaGenerazione ModalitaGenerazione { get; set; }

        public void CombinaModelloConCartaIntestata(ModelloDocumentoTmp cartaIntestata)
        {
            // Simple-mode templates and a missing letterhead leave DocumentData untouched.
            if (this.ModalitaGenerazione == ModalitaGenerazione.Semplice
                || cartaIntestata == null)
                return;
            
            try
            {
                using (var serverCartaIntestata = new RichEditDocumentServer())
                {
                    using (var serverModello = new RichEditDocumentServer())
                    {
                        serverCartaIntestata.LoadDocument(new MemoryStream(cartaIntestata.DocumentData), DocumentFormat.OpenXml);
                        serverModello.LoadDocument(new MemoryStream(this.DocumentData), DocumentFormat.OpenXml);
                        // Selecting the whole model is what makes the later insert copy its full
                        // content rather than an empty selection.
                        serverModello.Document.SelectAll();
                        // The letterhead must contain the marker text [[CONTENUTO_DOCUMENTO]]
                        // where the template content belongs.
                        var foundRanges = serverCartaIntestata.Document.FindAll("[[CONTENUTO_DOCUMENTO]]", SearchOptions.None);
                        // The merge runs only when the marker appears exactly once. With zero
                        // matches or duplicates, nothing is changed and no error is logged.
                        if (foundRanges.Length == 1)
                        {
                            var documentRange = foundRanges[0];
                            serverCartaIntestata.Document.Selection = documentRange;
                            // The template content is inserted at the marker's start position and
                            // takes on the letterhead's formatting. The marker range is deleted
                            // only afterwards, so the insertion point is still known.
                            serverCartaIntestata.Document.InsertDocumentContent(documentRange.Start, serverModello.Document.Selection, InsertOptions.MatchDestinationFormatting);
                            serverCartaIntestata.Document.Delete(documentRange);
                            
                            using (var ms = new MemoryStream())
                            {
                                serverCartaIntestata.SaveDocument(ms, DocumentFormat.OpenXml);
                                // DocumentData is overwritten only here, after a successful save.
                                // It then holds the whole letterhead with the content embedded,
                                // not the template alone.
                                this.DocumentData = ms.ToArray();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the caller gets no signal. DocumentData
                // keeps its previous bytes.
                Log.ErrorException(nameof(CombinaModelloConCartaIntestata), ex);
            }
        }
    }
}
