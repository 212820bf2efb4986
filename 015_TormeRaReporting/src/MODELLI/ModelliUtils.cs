/*
 * Fills Word templates with data and turns the results into temp .docx files, PDF bytes or content
 * inserted into an open rich-edit document. It also finds the template to use, either from .docx
 * files under a MODELLI folder beside the application or from a studio's saved templates and
 * default mappings stored through XPO. The dialog helpers let the user pick a template and join it
 * with a letterhead. The Comunicazioni methods chain these steps: get a condominium or studio,
 * pick a template, build a document generator, and open a ComunicazioneEditor. Configure must run
 * first so the folder of file-based defaults points at the startup path.
 */
using DevExpress.Xpo;

namespace TormeRa.Reporting.MODELLI;
using TormeRa.Core.Logging;
using TormeRa.Forms.Input;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Model.Studi;
using TormeRa.Reporting.Comunicazioni;
using TormeRa.Reporting.DocGen;
using TormeRa.Reporting.Destinatari;
using TormeRa.Reporting.ModelloDataSources;
using TormeRa.Reporting.Stampe.BaseReports;
using TormeRa.StaticVar;
using NGS.Templater;
using DevExpress.XtraLayout;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using TormeRa.Model.Modelli;
using TormeRa.Utils;
using StudioAmministratori = TormeRa.Model.Studi.StudioAmministratori;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

public class ModelliUtils
{
    /// <summary>
    /// Shared logger; the catch blocks here log through it and then carry on, so errors never reach
    /// the caller.
    /// </summary>
    private static ILog Log = LogProvider.GetCurrentClassLogger();
    
    
    /// <summary>
    /// One Templater factory built when the type is first used and shared by every merge in this
    /// class, whether it works on files or on streams.
    /// </summary>
    public static readonly IDocumentFactory Factory = Configuration.Configure(
        "LICENSE_USER_PLACEHOLDER",
        "LICENSE_KEY_PLACEHOLDER");
    
    /// <summary>
    /// Set by Configure; until then both paths are empty strings.
    /// </summary>
    private static string _appStartupPath = string.Empty;
     /// <summary>
     /// Root folder of the file-based default templates, with one subfolder per TipoModello.
     /// </summary>
     private static string _directoryModelliPredefiniti = string.Empty;
     
    /// <summary>
    /// Call once at startup. Example: with "C:\App" as startupPath, defaults are read from
    /// "C:\App\MODELLI\&lt;TipoModello&gt;\*.docx".
    /// </summary>
    public static void Configure(string startupPath)
    { 
        _appStartupPath = startupPath;
        _directoryModelliPredefiniti = Path.Combine(_appStartupPath, "MODELLI");
    }

    #region BaseMethods
    /// <summary>
    /// Builds one document for the main recipient and one for each additional recipient, all from
    /// the same template, returned in that order. The main recipient's document comes first because
    /// the data source still points at that recipient on entry.
    /// </summary>
    public static List<RtfReportDestinatario> GeneraDocumentiPerTuttiDestinatari(Soggetto destinatarioPrincipale, byte[] templateData, CambiaDestinatarioDataSource dataSource)
    {
      List<RtfReportDestinatario> documenti= new List<RtfReportDestinatario>();

      // Each call writes a separate temp file, so every recipient gets its own path.
      string doc = GeneraDocumento(templateData, dataSource);
      documenti.Add(new RtfReportDestinatario(new SoggettoDestinatarioReport(destinatarioPrincipale),doc));
      // With no additional recipients the list holds exactly one entry.
      if (destinatarioPrincipale.DestinatariAggiuntivi.Any())
      {
          foreach (SoggettoCollegato destinatarioAggiuntivo in destinatarioPrincipale.DestinatariAggiuntivi)
          {
              // Switches the shared data source in place before each merge; after the loop it
              // still points at the last additional recipient.
              dataSource.CambiaDestinatario(destinatarioAggiuntivo.Destinazione);
              doc = GeneraDocumento(templateData, dataSource);
              documenti.Add(new RtfReportDestinatario(new SoggettoDestinatarioReport(destinatarioAggiuntivo.Destinazione),doc));
          }
      }

      return documenti;
    }
    
    /// <summary>
    /// Copies the template bytes to a new temp .docx file, merges the data source into that file in
    /// place, and returns its path. The caller owns the file.
    /// </summary>
    public static string GeneraDocumento(byte[] templateData, BaseModelloDataSource dataSource)
    {

        string tempFile = FileUtils.GetTempFile("docx");
        FileUtils.PreparaPosizioneFile(tempFile);
        File.WriteAllBytes(tempFile, templateData);
        // A null data source skips the merge, and the returned file is an unchanged copy of the
        // template.
        if (dataSource is not null)
        {
            // The using block closes the Templater document, so the merged content is written
            // before the path is returned.
            using (ITemplateDocument doc = Factory.Open(tempFile))
            {
                doc.Process(dataSource);
            }
        }

        return tempFile;

    }
    
    /// <summary>
    /// Merges the template entirely in memory, reading from the template stream and writing docx
    /// into a second stream, then renders the merged docx to PDF bytes. No temp file is created.
    /// </summary>
    public static byte[] GeneraDocumentoPdfInMemoria(byte[] templateData, BaseModelloDataSource dataSource)
    {
        using (MemoryStream ms = new MemoryStream(templateData))
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (ITemplateDocument doc = Factory.Open(ms,output, "docx"))
                {
                    doc.Process(dataSource);

                }
                // Processing leaves the output stream positioned at its end, so it is rewound
                // before the rich-edit server reads it.
                output.Seek(0, SeekOrigin.Begin);
                var serv = new RichEditDocumentServer();
                serv.LoadDocument(output,DocumentFormat.OpenXml);
                using (MemoryStream pdfOutunp = new MemoryStream())
                {
               
                    // Uses the shared PDF options from PrintUtils, so every PDF made here is
                    // exported the same way.
                    serv.ExportToPdf(pdfOutunp, PrintUtils.DefaultPdfExportOptions );
                    return pdfOutunp.ToArray();
                }
            }
        }

    }  
    
    /// <summary>
    /// Converts docx bytes that are already complete into PDF bytes, with no merge step.
    /// </summary>
    public static byte[] GeneraDocumentoPdfInMemoria(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            var serv = new RichEditDocumentServer();
            serv.LoadDocument(ms,DocumentFormat.OpenXml);
            using (MemoryStream pdfOutunp = new MemoryStream())
            {
                serv.ExportToPdf(pdfOutunp, PrintUtils.DefaultPdfExportOptions );
                return pdfOutunp.ToArray();
            }
        }
        

    }

    #endregion
    
    
    #region Metodi RTF
    
    /// <summary>
    /// Writes the RTF text to a temp .rtf file, loads it, exports it to a separate temp .pdf and
    /// returns the PDF path. Both temp files are left on disk for the caller.
    /// </summary>
    public static string GeneraPdfDaRtf(string rtfText)
    {
        string tempRtfFile = FileUtils.GetTempFile(".rtf");
        string tempPdfFile = FileUtils.GetTempFile(".pdf");
      
        File.WriteAllText(tempRtfFile,rtfText);

        RichEditDocumentServer server = new RichEditDocumentServer();
        server.LoadDocument(tempRtfFile,DevExpress.XtraRichEdit.DocumentFormat.Rtf);
        using (FileStream fs = File.Create(tempPdfFile))
        {
            server.ExportToPdf(fs, PrintUtils.DefaultPdfExportOptions);
        }

        return tempPdfFile;
    }

    #endregion


    #region Modelli Predefiniti

    /// <summary>
    /// Lists the file-based default templates for a definition's TipoModello, ordered by path. A
    /// missing folder or any error (logged) gives an empty list.
    /// </summary>
    public static List<ModelloDocumentoTmp> GetModelliPredefiniti(DefinizioneModello definizione)
    {
        try
        {
            List<ModelloDocumentoTmp> modelli = new List<ModelloDocumentoTmp>();
        
            // If Configure has not run, the base is empty and this becomes just TipoModello, a
            // path relative to the working directory.
            string dirModello = Path.Combine(_directoryModelliPredefiniti, definizione.TipoModello);
        
            if(!Directory.Exists(dirModello))
                return new List<ModelloDocumentoTmp>();
        
        
            var files = Directory.GetFiles(dirModello, "*.docx").OrderBy(x=>x);

            foreach (string file in files)
            {
                // The display name comes from the file name, with underscores turned into spaces
                // and ".docx" removed. For example, "Avviso_di_convocazione.docx" becomes "Avviso
                // di convocazione". Each entry takes the definition's default generation mode and
                // the whole file read as bytes.
                ModelloDocumentoTmp doc = new ModelloDocumentoTmp(new FileInfo(file).Name.Replace("_"," ").Replace(".docx",""), File.ReadAllBytes(file), definizione.ModalitaGenerazionePredefinita);
                modelli.Add(doc);
            }

            return modelli;
        }

        catch (Exception ex)
        {
            Log.ErrorException("GetModelliPredefiniti",ex);
            return new List<ModelloDocumentoTmp>();
        }
    }
    
    /// <summary>
    /// Gives the first file-based default in path order, or null when there is none.
    /// </summary>
    public static ModelloDocumentoTmp GetModelloPredefinito(DefinizioneModello definizioneModello)
    {
        return GetModelliPredefiniti(definizioneModello).FirstOrDefault();

    }

    #endregion

    #region Modelli Predefiniti Studio
    /// <summary>
    /// Sets or clears the studio's default template for a TipoModello and search key, in its own
    /// unit of work. An id that does not match one of the studio's templates clears the mapping
    /// instead of setting it.
    /// </summary>
    public static void ImpostaModelloPredefinitoStudio(StudioAmministratori studio, DefinizioneModello definizioneModello, string chiaveRicerca, Guid idModello)
    {
        using (UnitOfWork uof = new UnitOfWork())
        {
            StudioAmministratori st = uof.GetObjectByKey<StudioAmministratori>(studio.Id);

            // The studio no longer exists in storage, so nothing changes.
            if (st is null)
                return;
            
            var modello = st.Modelli.Where(x => x.Id == idModello).FirstOrDefault();

            if (modello is null)
            {
                // Clearing branch: deletes the first mapping for this type and key and commits. If
                // none exists there is nothing to commit.
                var predef = st.ModelliPredefiniti.Where(x => x.TipoModello == definizioneModello.TipoModello && x.ChiaveRicerca ==chiaveRicerca).FirstOrDefault();
                if (predef is not null)
                {
                    uof.Delete(predef);
                    uof.CommitChanges();
                }

                return;
            }
            
            // Update-or-create: changes the existing mapping, or creates one bound to this unit of
            // work so the commit below saves it.
            var pred = st.ModelliPredefiniti.Where(x => x.TipoModello == definizioneModello.TipoModello && x.ChiaveRicerca ==chiaveRicerca).FirstOrDefault();
            if (pred is null)
            {
                pred = new ModelloPredefinitoDocumento(uof);
                pred.Studio = st;
                pred.TipoModello = definizioneModello.TipoModello;
                pred.ChiaveRicerca = chiaveRicerca;
            }

            pred.IdModello = modello.Id;
            
            uof.CommitChanges();
            
        }
    }
    
    /// <summary>
    /// Deletes the first default mapping of this studio that points at the given template id.
    /// Errors are only logged, so callers cannot tell a failure from a missing mapping.
    /// </summary>
    public static void RimuoviModelloDaModelliPredefiniti(StudioAmministratori studio,  Guid idModello)
    {
        try
        {
            using (UnitOfWork uof = new UnitOfWork())
            {
                var mp = uof.Query<ModelloPredefinitoDocumento>().Where(m => m.Studio.Id == studio.Id && m.IdModello == idModello).FirstOrDefault();

                if (mp is not null)
                {
                    uof.Delete(mp);
                    uof.CommitChanges();
                }
            }   
        }
        catch (Exception ex)
        {
            Log.ErrorException("RimuoviModelloDaModelliPredefiniti",ex);
        }
       
    }

    /// <summary>
    /// Resolves the template for a studio, type and optional key. It tries the stored mapping
    /// first, then the first file-based default. If the result uses letterhead mode, it also merges
    /// in the studio's letterhead template. The dataLayer parameter lets callers use a data layer
    /// other than XpoDefault.DataLayer.
    /// </summary>
    public static ModelloDocumentoTmp GetModelloPredefinitoStudio(StudioAmministratori studio,
        DefinizioneModello definizioneModello, string? chiaveRicerca, IDataLayer dataLayer = null)
    {
        using (UnitOfWork uof = new UnitOfWork(dataLayer ?? XpoDefault.DataLayer))
        {
             var q = uof.Query<ModelloPredefinitoDocumento>().Where(m => m.Studio.Id == studio.Id && m.TipoModello == definizioneModello.TipoModello);

            // A null key is matched with an explicit null test, so it selects only the mapping
            // stored without a key. A non-null key selects only that exact key.
            if (chiaveRicerca is null)
            {
                q = q.Where(x => x.ChiaveRicerca == null);
            }
            else
            {
                q= q.Where(x => x.ChiaveRicerca == chiaveRicerca);
            }

            var elem = q.FirstOrDefault();
             ModelloDocumentoTmp result=null;
            if (elem is null)
            {
                // No mapping for this studio, type and key, so the file-based default is used. It
                // may be null if the folder is empty.
                result = GetModelloPredefinito(definizioneModello);
                
              
            }
            else
            {
                // The mapping stores only the template id. If that template can no longer be
                // loaded, the file-based default is used instead.
                var md = uof.GetObjectByKey<ModelloDocumento>(elem.IdModello);
                 if (md is null)
                 {
                     result = GetModelloPredefinito(definizioneModello);
                 }
                 else
                 {
                     result = new ModelloDocumentoTmp(md);
                 }
                    
            }
            
            //Combino con la cartaintestata

            if (result is not null && result.ModalitaGenerazione == ModalitaGenerazione.CartaIntestata)
            {
                
                // The letterhead is resolved with the same rules through a recursive call: its own
                // type from TipoCartaIntestata, no key, and the same data layer.
                var cartaintestata = GetModelloPredefinitoStudio(studio, definizioneModello.TipoCartaIntestata, null, dataLayer);
                
                result.CombinaModelloConCartaIntestata(cartaintestata);
                
            }
          
            return result;
        }
        
    }
    
    
    public static List<ModelloPredefinito> GetElencoModelliPredefinitiStudio(StudioAmministratori studio)
    {
        using (UnitOfWork uof = new UnitOfWork())
        {
            // Only mappings without a search key are listed, as pairs of template id and type.
            return  uof.Query<ModelloPredefinitoDocumento>().Where(m => m.Studio.Id == studio.Id && m.ChiaveRicerca==null).Select(m=> new ModelloPredefinito(m.IdModello,m.TipoModello)).ToList();
        }
    }
    #endregion

    #region Modelli Predefiniti Altri Condomini

    /// <summary>
    /// Lists the studio's specific cover templates, skipping the one with the given id.
    /// </summary>
    public static List<ModelloDocumentoTmp> GetElencoCopertineAltriCondomini(Guid idStudio, Guid idCopertina)
    {
        using (UnitOfWork uof = new UnitOfWork())
        {
            var elenco = uof.Query<ModelloDocumento>().Where(m => m.Studio.Id == idStudio && m.TipoModello == DefinizioneModello.Copertine.COPERTINA_SPECIFICA.TipoModello && m.Id!=idCopertina)
                .Select(m => new ModelloDocumentoTmp(m)).ToList();

            foreach (var modelloDocumentoTmp in elenco)
            {
                // Clears the Modello reference on each copy, so the returned items keep no object
                // from the unit of work that is disposed on return.
                modelloDocumentoTmp.Modello = null;
            }

            return elenco;
        }
    }
    #endregion
    
    #region Modelli Disponibili

    /// <summary>
    /// Gives the studio's saved templates of this type in Normale state, followed by the file-based
    /// defaults. A saved template and a file default can therefore both appear in the list.
    /// </summary>
    public static List<ModelloDocumentoTmp> GetModelliDisponibili(StudioAmministratori studio, DefinizioneModello definizioneModello)
    {
        using (UnitOfWork uof = new UnitOfWork())
        {
            var modelli = uof.Query<ModelloDocumento>()
                .Where(m => m.Studio.Id == studio.Id && m.TipoModello == definizioneModello.TipoModello && m.Stato == StatoModello.Normale)
                .Select(m => new ModelloDocumentoTmp(m)).ToList();

            modelli.AddRange(GetModelliPredefiniti(definizioneModello));
            
            return modelli;
        }    
    }
    
    /// <summary>
    /// Gives only the studio's Bozza templates of this type. File-based defaults are not included.
    /// </summary>
    public static List<ModelloDocumentoTmp> GetBozzeDisponibili(StudioAmministratori studio, DefinizioneModello definizioneModello)
    {
        using (UnitOfWork uof = new UnitOfWork())
        {
            return uof.Query<ModelloDocumento>()
                .Where(m => m.Studio.Id == studio.Id && m.TipoModello == definizioneModello.TipoModello && m.Stato == StatoModello.Bozza)
                .Select(m => new ModelloDocumentoTmp(m)).ToList();
        }    
    }
    #endregion
    
#region Dialog
    
    /// <summary>
    /// Shows the template picker modally and returns the chosen template's document bytes, or null
    /// if the dialog is not confirmed with OK. Unless skipCartaIntestata is set, the picker's
    /// letterhead is merged in before the bytes are read.
    /// </summary>
    public static byte[] SelezionaModello(StudioAmministratori studio, DefinizioneModello definizioneModello, bool skipCartaIntestata=false)
    {

        ModelloPicker picker = new ModelloPicker(studio, definizioneModello);
        if (picker.ShowDialog() != DialogResult.OK)
        {
          return null;
        }

        ModelloDocumentoTmp elementoSelezionato = picker.GetElementoSelezionato();

        if (skipCartaIntestata)
            return elementoSelezionato.DocumentData;
        
        ModelloDocumentoTmp cartaIntestata = picker.GetCartaIntestata();
        elementoSelezionato.CombinaModelloConCartaIntestata(cartaIntestata);

        return elementoSelezionato.DocumentData;
    }
    
    /// <summary>
    /// Same flow as SelezionaModello, but returns the whole ModelloDocumentoTmp, so callers also
    /// get its Descrizione.
    /// </summary>
    public static ModelloDocumentoTmp SelezionaModelloDocumento(StudioAmministratori studio, DefinizioneModello definizioneModello, bool skipCartaIntestata=false)
    {

        ModelloPicker picker = new ModelloPicker(studio, definizioneModello);
        if (picker.ShowDialog() != DialogResult.OK)
        {
            return null;
        }

        ModelloDocumentoTmp elementoSelezionato = picker.GetElementoSelezionato();

        if (skipCartaIntestata)
            return elementoSelezionato;
        
        ModelloDocumentoTmp cartaIntestata = picker.GetCartaIntestata();
        elementoSelezionato.CombinaModelloConCartaIntestata(cartaIntestata);

        return elementoSelezionato;
    }
    
    /// <summary>
    /// Shows the cover picker for the condominium (which may be null) and returns the chosen cover,
    /// or null when the dialog is not confirmed with OK.
    /// </summary>
    public static ModelloDocumentoTmp SelezionaCopertina(Model.Condomini.Condominio? condominio)
    {
        var select = new CopertinaModelPicker(condominio);
        if (select.ShowDialog() == DialogResult.OK)
        {
            return select.GetElementoSelezionato();
        }
        

        return null;
    }
    #endregion
    
    #region Document
    /// <summary>
    /// Merges the template into a temp docx and appends it to the end of the open document. Begin
    /// and EndUpdateDocument must stay paired around the change.
    /// </summary>
    public static void AppendDocument(Document document, byte[] modello, BaseModelloDataSource dataSource)
    {
      string doc = GeneraDocumento(modello, dataSource);
        SubDocument subdoc = document.CaretPosition.BeginUpdateDocument();
        subdoc.AppendDocumentContent(doc, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);
        document.CaretPosition.EndUpdateDocument(subdoc);

    }

    /// <summary>
    /// Merges the template and places it at the named bookmark, or at the end of the document if
    /// the bookmark does not exist. The bookmark is then recreated over the inserted range, so a
    /// later call with the same name replaces this content.
    /// </summary>
    public static void AppendDocument(Document document, byte[] modello, BaseModelloDataSource dataSource, string bookmarkName)
    {
        string doc = GeneraDocumento(modello, dataSource);
        SubDocument subdoc;
        Bookmark bookmark = document.Bookmarks[bookmarkName];
        DocumentRange rng;
        // The bookmarked content is selected and deleted first, and the new content goes in at the
        // caret.
        if (bookmark is not null)
        {
            document.Bookmarks.Select(bookmark);
            document.Delete(document.Selection);
            
            subdoc = document.CaretPosition.BeginUpdateDocument();
            rng = subdoc.InsertDocumentContent(document.CaretPosition,doc, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);
        }
        else
        {
            subdoc = document.CaretPosition.BeginUpdateDocument();
             rng = subdoc.AppendDocumentContent(doc, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);
        }

        
        document.Bookmarks.Create(rng, bookmarkName);
        document.CaretPosition.EndUpdateDocument(subdoc);
    }

    /// <summary>
    /// Inserts the merged template at a position in an existing subdocument. The caller is
    /// responsible for any begin/end update around it.
    /// </summary>
    public static void InsertDocument(SubDocument document, DocumentPosition pos, byte[] modello, BaseModelloDataSource dataSource)
    {
        string doc = GeneraDocumento(modello, dataSource);
        document.InsertDocumentContent(pos,doc, DevExpress.XtraRichEdit.DocumentFormat.OpenXml);
        
    }
    #endregion
    
    #region Comunicazioni
    
    /// <summary>
    /// Generic communication for a condominium, sent per recipient. If no condominium is set, the
    /// user picks one; cancelling, or picking nothing, ends the method quietly. A cancelled
    /// template choice also ends it with nothing shown.
    /// </summary>
    public static void ComunicazioneCondominioDestinatario(ConfigComunicazioneCondominioDestinatario config, bool generaDestinatariAggiuntivi=true)
    {

        if (config.Condominio is null)
        {
            var frm = new CondominioPickerDialog();
            if (frm.ShowDialog()==DialogResult.OK)
            {
                config.Condominio = frm.Condominio;
            }
        }

        if (config.Condominio is null)
            return;
        
        var modello = SelezionaModelloDocumento(config.Condominio.Studio,DefinizioneModello.COMUNICAZIONEGENERICA);

        if (modello is not null)
        {
            // The generator gets the config and the flag for additional recipients, and the editor
            // gets the merge fields of the generic condominium communication. The editor opens
            // without blocking, and its title is the condominium description, a dash and the
            // template description.
            DocGenGenericaDestinatario gen = new DocGenGenericaDestinatario(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
            
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazioneGenericaCondominio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Condominio.Studio,
              DefinizioneModello.COMUNICAZIONEGENERICA, mf, modello.DocumentData,
              new ComunicazioneGenericaCondominio(), gen, config.Condominio.Descrizione+"-"+ modello.Descrizione);
            comEd.Show();
        }
    }
    
    /// <summary>
    /// Same flow as the recipient version, but the generator is built from a
    /// ConfigComunicazioneSoggetto.
    /// </summary>
    public static void ComunicazioneCondominioSoggetto(ConfigComunicazioneSoggetto config, bool generaDestinatariAggiuntivi=true)
    {

        if (config.Condominio is null)
        {
            var frm = new CondominioPickerDialog();
            if (frm.ShowDialog()==DialogResult.OK)
            {
                config.Condominio = frm.Condominio;
            }
        }

        if (config.Condominio is null)
            return;
        
        var modello = SelezionaModelloDocumento(config.Condominio.Studio,DefinizioneModello.COMUNICAZIONEGENERICA);

        if (modello is not null)
        {
            DocGenGenericaSoggetto gen = new DocGenGenericaSoggetto(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazioneGenericaCondominio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Condominio.Studio,
              DefinizioneModello.COMUNICAZIONEGENERICA, mf, modello.DocumentData,
              new ComunicazioneGenericaCondominio(), gen, config.Condominio.Descrizione+"-"+ modello.Descrizione);
            comEd.Show();
        }
    }
    
    /// <summary>
    /// Personal communication for a subject, using the COMUNICAZIONEPERSONALE definition and the
    /// personal condominium merge fields.
    /// </summary>
    public static void ComunicazioneCondominioPersonaleSoggetto(ConfigComunicazioneSoggetto config, bool generaDestinatariAggiuntivi=true)
    {

        if (config.Condominio is null)
        {
            var frm = new CondominioPickerDialog();
            if (frm.ShowDialog()==DialogResult.OK)
            {
                config.Condominio = frm.Condominio;
            }
        }

        if (config.Condominio is null)
            return;
        
        var modello = SelezionaModelloDocumento(config.Condominio.Studio,DefinizioneModello.COMUNICAZIONEPERSONALE);

        if (modello is not null)
        {
            DocGenPersonaleSoggetto gen = new DocGenPersonaleSoggetto(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
            
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazionePersonaleCondominio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Condominio.Studio,
              DefinizioneModello.COMUNICAZIONEPERSONALE, mf, modello.DocumentData,
              new ComunicazionePersonaleCondominio(), gen, config.Condominio.Descrizione+"-"+ modello.Descrizione);
            comEd.Show();
        }
        
        
    }
    
    /// <summary>
    /// Personal communication per recipient; the condominium and template choice follow the generic
    /// versions.
    /// </summary>
    public static void ComunicazioneCondominioPersonaleDestinatario(ConfigComunicazioneCondominioDestinatario config, bool generaDestinatariAggiuntivi=true)
    {

        if (config.Condominio is null)
        {
            var frm = new CondominioPickerDialog();
            if (frm.ShowDialog()==DialogResult.OK)
            {
                config.Condominio = frm.Condominio;
            }
        }

        if (config.Condominio is null)
            return;
        
        
        var modello = SelezionaModelloDocumento(config.Condominio.Studio,DefinizioneModello.COMUNICAZIONEPERSONALE);

        if (modello is not null)
        {
            DocGenPersonaleDestinatario gen = new DocGenPersonaleDestinatario(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
      
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazionePersonaleCondominio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Condominio.Studio,
              DefinizioneModello.COMUNICAZIONEPERSONALE, mf, modello.DocumentData,
              new ComunicazionePersonaleCondominio(), gen, config.Condominio.Descrizione+"-"+ modello.Descrizione);
            comEd.Show();
        }
    }
    
    /// <summary>
    /// Generic studio communication per recipient. No studio picker is shown here, so a null Studio
    /// ends the method at once.
    /// </summary>
    public static void ComunicazioneStudioDestinatario(ConfigComunicazioneStudioDestinatario config, bool generaDestinatariAggiuntivi=true)
    {
       
        if (config.Studio is null)
            return;
        
        var modello = SelezionaModelloDocumento(config.Studio,DefinizioneModello.COMUNICAZIONEGENERICA_STUDIO);

        if (modello is not null)
        {
            DocGenStudioGenericaDestinatario gen = new DocGenStudioGenericaDestinatario(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
            
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazioneGenericaStudio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Studio,
              DefinizioneModello.COMUNICAZIONEGENERICA_STUDIO, mf, modello.DocumentData,
              new ComunicazioneGenericaStudio(), gen, config.Studio.Descrizione+"-"+ modello.Descrizione);
            comEd.Show();
        }
    }
    
    /// <summary>
    /// Generic studio communication for a subject; the flow matches the recipient version.
    /// </summary>
    public static void ComunicazioneStudioSoggetto(ConfigComunicazioneStudioSoggetto config, bool generaDestinatariAggiuntivi=true)
    {
       
        if (config.Studio is null)
            return;
        
        var modello = SelezionaModelloDocumento(config.Studio,DefinizioneModello.COMUNICAZIONEGENERICA_STUDIO);

        if (modello is not null)
        {
            DocGenStudioGenericaSoggetto gen = new DocGenStudioGenericaSoggetto(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
            
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazioneGenericaStudio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Studio,
              DefinizioneModello.COMUNICAZIONEGENERICA_STUDIO, mf, modello.DocumentData,
              new ComunicazioneGenericaStudio(), gen, config.Studio.Descrizione+"-"+ modello.Descrizione);
            comEd.Show();
        }
    }
    
    
    /// <summary>
    /// Personal studio communication for a subject, chosen through SelezionaModello.
    /// </summary>
    public static void ComunicazioneStudioPersonaleSoggetto(ConfigComunicazioneStudioSoggetto config, bool generaDestinatariAggiuntivi=true)
    {
       
        if (config.Studio is null)
            return;
        
        // This returns raw bytes, not a ModelloDocumentoTmp, so the editor below gets them
        // directly and an empty title.
        var modello = SelezionaModello(config.Studio,DefinizioneModello.COMUNICAZIONEPERSONALE_STUDIO);

        if (modello is not null)
        {
            DocGenStudioPersonaleSoggetto gen = new DocGenStudioPersonaleSoggetto(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
            
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazionePersonaleStudio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Studio,
              DefinizioneModello.COMUNICAZIONEPERSONALE_STUDIO, mf, modello,
              new ComunicazionePersonaleStudio(), gen, "");
            comEd.Show();
        }
    }
    
    /// <summary>
    /// Personal studio communication per recipient, titled with the studio description, a dash and
    /// the template description.
    /// </summary>
    public static void ComunicazioneStudioPersonaleDestinatario(ConfigComunicazioneStudioDestinatario config, bool generaDestinatariAggiuntivi=true)
    {
       
        if (config.Studio is null)
            return;
        
        
        var modello = SelezionaModelloDocumento(config.Studio,DefinizioneModello.COMUNICAZIONEPERSONALE_STUDIO);

        if (modello is not null)
        {
            DocGenStudiPersonaleDestinatario gen = new DocGenStudiPersonaleDestinatario(config);

            gen.GeneraDestinatariAggiuntivi = generaDestinatariAggiuntivi;
            
            MergeFieldDefinition mf = new MergeFieldDefinition();
            ComunicazionePersonaleStudio.FillMergeFields(mf);
            ComunicazioneEditor comEd = new ComunicazioneEditor(config.Studio,
              DefinizioneModello.COMUNICAZIONEPERSONALE_STUDIO, mf, modello.DocumentData,
              new ComunicazionePersonaleStudio(), gen, config.Studio.Descrizione+"-"+modello.Descrizione);
            comEd.Show();
        }
    }
    

    #endregion
}
