/*
 * Static helpers for the import features. Configure stores the startup path and derives the
 * MODELLI folder from it, and every template path below is built under that folder, so Configure
 * must run first. The export methods copy bundled templates into the transit folder, and
 * AvviaImportazioneDati opens the import dialog the user picks. The remaining methods are called
 * by import code to convert .xls workbooks to .xlsx, turn a day count into a DateTime, and attach
 * contacts without duplicates.
 */
using TormeRa.Common;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.CoreUI.Logging;
using TormeRa.Forms.Input;
using TormeRa.ImportExport.Import.Danea.DaneaXML;
using TormeRa.ImportExport.Import.Excel;
using TormeRa.ImportExport.Import.ExcelDanea;
using TormeRa.ImportExport.Import.Pigc;
using TormeRa.Model;
using TormeRa.Model.Anagrafiche;
using TormeRa.Utils;
using DevExpress.Spreadsheet;
using DevExpress.Xpo;
using System;
using System.IO;
using System.Linq;

namespace TormeRa.ImportExport
{
    public class ImportUtils
    {
        /// <summary>
        /// Both paths start empty, and Path.Combine with an empty first part returns the second
        /// part unchanged, so before Configure runs the template paths are relative to the current
        /// working directory.
        /// </summary>
        private static string _appStartupPath = String.Empty;
        private static string _directoryModelli = String.Empty;

        public static void Configure(string startupPath)
        {
            _appStartupPath = startupPath;
            _directoryModelli = Path.Combine(_appStartupPath, @"MODELLI");
        }

        public static string GetModelloLetture()
        {
            // Only builds the path; whether the file exists is not checked here.
            return Path.Combine(_directoryModelli, @"Letture\caricamento-manuale.xls");
        }

        public static void EsportaModelliFornitoriExcel()
        {
            // One try covers all copies: the first copy that throws stops the rest, skips the
            // success message and is reported through LogUI.ReportException instead of reaching
            // the caller.
            try
            {
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\template-fornitori.xlsx"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\fornitori-vuoto.xlsx"));
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\template-fornitori.xls"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\fornitori-vuoto.xls"));
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\istruzioni-fornitori.pdf"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\istruzioni-fornitori.pdf"));

                Msg.Information("Modelli esportati in cartella di transito");
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "Esportazione modello Excel");
            }
        }

        public static void EsportaModelliCondominioExcel()
        {
            // Same pattern as the supplier export; the blank templates are renamed to
            // modello-vuoto in the transit folder.
            try
            {
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\esempio.xlsx"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\esempio.xlsx"));
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\esempio.xls"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\esempio.xls"));
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\template.xlsx"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\modello-vuoto.xlsx"));
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\template.xls"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\modello-vuoto.xls"));
                FileUtils.EsportaFile(Path.Combine(_directoryModelli, @"Importazione\Excel\istruzioni.pdf"), Path.Combine(FileUtils.DirectoryTransito, @"Importazione\istruzioni.pdf"));

                Msg.Information("Modelli e istruzioni esportati in cartella di transito");
            }
            catch (Exception ex)
            {
                LogUI.ReportException(ex, "Esportazione modello Excel");
            }
        }

        public static void ConvertXlsToXlsx(String source, String destination)
        {
            // The workbook is loaded from a GUID-named temporary copy, so the source file itself
            // is only opened by File.Copy.
            string tempFilename = FileUtils.GetFullPathTempFile(string.Format("{0}.xls", Guid.NewGuid()));
            File.Copy(source, tempFilename, true);

            Workbook workbook = new Workbook();
            using (FileStream stream = new FileStream(tempFilename, FileMode.Open))
            {
                // The format is given as Xls, not detected, so a source that is not a legacy .xls
                // workbook fails here; destination is written in OpenXml (.xlsx) format.
                workbook.LoadDocument(stream, DocumentFormat.Xls);
                workbook.SaveDocument(destination, DocumentFormat.OpenXml);
            }
        }

        public static void AvviaImportazioneDati()
        {
            var dialog = new EnumPickerDialog<TipoImportazioneDati>("Metodo di importazione");
            dialog.SetValue(TipoImportazioneDati.ExcelModelli);
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                switch (dialog.ElementoSelezionato)
                {
                    case TipoImportazioneDati.DaneaPassaggioDiConsegne:
                        DaneaImportPassaggioDiConsegneDialog passaggioDiConsegneDialog = new DaneaImportPassaggioDiConsegneDialog();
                        // Each branch uses Show, not ShowDialog, so this method returns at once
                        // and the import runs in a modeless window; cancelling the picker opens
                        // nothing.
                        passaggioDiConsegneDialog.Show();
                        break;

                    case TipoImportazioneDati.ExcelModelli:
                        ImportExcelDialog importForm = new ImportExcelDialog();
                        importForm.Show();
                        break;

                    case TipoImportazioneDati.ExcelModelliDanea:
                        ImportExcelDaneaDialog importDaneaForm = new ImportExcelDaneaDialog();
                        importDaneaForm.Show();
                        break;

                    case TipoImportazioneDati.FornitoriExcel:
                        ImportoFornitoriExcelDialog importFornitoriDialog = new ImportoFornitoriExcelDialog();
                        importFornitoriDialog.Show();
                        break;

                    case TipoImportazioneDati.Pigc:
                        ImportPigcDialog importPigcDialog = new ImportPigcDialog();
                        importPigcDialog.Show();
                        break;

                    // Any enum value without a case here ends with this message rather than an
                    // error.
                    default:
                        Msg.Information("Metodo di importazione non ancora implementato");
                        break;
                }
            }
        }

        public static DateTime GetDataGiorni(int nGiorni)
        {
            // Counts from the base date with 1 meaning the base date itself: nGiorni = 1 adds 0
            // days, 2 gives the next day, 0 the day before. AddDays throws
            // ArgumentOutOfRangeException if the result leaves the DateTime range.
            return new DateTime(1899, 12, 31).AddDays(nGiorni - 1);
        }

        public static void AddContatto(UnitOfWork uow, Soggetto soggetto, string riferimento, TipoContatto tipologiaContatto, string note = null)
        {
            // Null, empty or whitespace references are ignored, so callers can pass optional
            // source fields straight in.
            if (string.IsNullOrWhiteSpace(riferimento)) return;

            // A duplicate needs both the same type and the same reference, compared
            // case-insensitively with invariant culture; the same text under another TipoContatto
            // is added as a separate contact. Each new contact joins the collection, so repeated
            // calls during one import skip it too.
            if (!soggetto.Contatti.Any(x => x.Tipologia == tipologiaContatto && String.Equals(x.Riferimento, riferimento, StringComparison.InvariantCultureIgnoreCase)))
            {
                // The contact is created in the caller's UnitOfWork and is saved only when that
                // unit of work is committed.
                ContattoSoggetto contatto = new ContattoSoggetto(uow);
                contatto.Riferimento = riferimento.SizedValue(200);
                contatto.Tipologia = tipologiaContatto;
                contatto.Soggetto = soggetto;
                contatto.Note = note;
                soggetto.Contatti.Add(contatto);
            }
        }

        /// <summary>
        /// Supplier counterpart of the overload above, with the same blank and duplicate rules but
        /// no note.
        /// </summary>
        public static void AddContatto(UnitOfWork uow, Fornitore fornitore, string riferimento, TipoContatto tipologiaContatto)
        {
            if (string.IsNullOrWhiteSpace(riferimento)) return;

            if (!fornitore.Contatti.Any(x => x.Tipologia == tipologiaContatto && String.Equals(x.Riferimento, riferimento, StringComparison.InvariantCultureIgnoreCase)))
            {
                ContattoFornitore contatto = new ContattoFornitore(uow);
                contatto.Fornitore = fornitore;
                contatto.Riferimento = riferimento.SizedValue(200);
                contatto.Tipologia = tipologiaContatto;
                fornitore.Contatti.Add(contatto);
            }
        }
    }
}
