/*
 * Imports suppliers from a spreadsheet into the database through one UnitOfWork. Execute first
 * copies or converts the chosen file to a temp .xlsx and opens its FORNITORI sheet. It then walks
 * the data rows and builds a Fornitore for each new one. Skipped rows and bad IBANs become notices
 * in the inherited _segnalazioni list. Those notices are shown before the confirmation prompt, and
 * the single CommitChanges call is the only save, so nothing is written unless the user confirms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using OfficeOpenXml;
using TormeRa.Common.Enums;
using TormeRa.Common.Extensions;
using TormeRa.Common.Interfaces;
using TormeRa.Common.Segnalazioni;
using TormeRa.Common.Utils;
using TormeRa.CoreUI.Logging;
using TormeRa.Model.Anagrafiche;
using TormeRa.Utils;

namespace TormeRa.ImportExport.Import.Excel
{
    /// <summary>
    /// Suppliers from the FORNITORI sheet of MODELLI\Importazione\Excel\template-fornitori.xlsx
    /// (header in row 1, one supplier a row): Denominazione, Cognome, Nome, Codice fiscale,
    /// Partita IVA, Indirizzo, CAP, Comune, Provincia, Telefono, Cellulare, Email, PEC, IBAN,
    /// % ritenuta. A supplier already present (same fiscal code and VAT number) is skipped; the
    /// new ones are saved after the user confirms.
    /// </summary>
    public class ExcelFornitoriImporter : Utils.ProgressManager.ProgressManager
    {
        public ExcelFornitoriImporter(IProgressReporter progress) : base(progress)
        {
        }

        public void Execute(string fileName)
        {
            try
            {
                // The workbook is always opened from this temp copy, so the selected file is only
                // read; the same temp name is reused on every run.
                var fullPathTemp = FileUtils.GetFullPathTempFile("import-fornitori.xlsx");
                // Only the old binary format is converted: a name ending in .xlsx does not end in
                // .xls, so it takes the copy branch, where overwrite true replaces a temp file
                // left by an earlier run.
                if (fileName.EndsWith(".xls", StringComparison.OrdinalIgnoreCase))
                    ImportUtils.ConvertXlsToXlsx(fileName, fullPathTemp);
                else
                    File.Copy(fileName, fullPathTemp, true);

                // The UnitOfWork holds every new supplier in memory until CommitChanges; leaving
                // this block without committing (missing sheet, refusal, exception) discards them.
                using (var uow = new UnitOfWork())
                using (var file = new ExcelPackage(new FileInfo(fullPathTemp)))
                {
                    var ws = file.Workbook.Worksheets["FORNITORI"];
                    // A missing sheet stops the import before any row is read, and its notice is
                    // recorded but not shown here.
                    if (ws == null)
                    {
                        AddSegnalazione(LivelloSegnalazione.Errore, "STRUTTURA FILE", "Scheda FORNITORI non presente in file selezionato");
                        Step("Importazione fallita");
                        return;
                    }

                    // Existing suppliers are loaded once, and the duplicate check below runs
                    // against this in-memory list.
                    var fornitori = uow.Query<Fornitore>().ToList();
                    var nuovi = 0;
                    // Row numbers are the sheet's own, so i is the row the user sees in notices.
                    // Dimension is null on an empty sheet, and that test ends the loop before End
                    // is read.
                    for (var i = 2; ws.Dimension != null && i <= ws.Dimension.End.Row; i++)
                    {
                        var denominazione = ws.Get<string>(i, 1).SafeTrim();
                        // Rows without a name are skipped with no notice and are not counted.
                        if (string.IsNullOrWhiteSpace(denominazione))
                            continue;
                        var codiceFiscale = ws.Get<string>(i, 4).SafeTrim().SafeUpper();
                        var partitaIva = ws.Get<string>(i, 5).SafeTrim();
                        // A supplier counts as present only when both the fiscal code and the VAT
                        // number match, ignoring case; a matching fiscal code with a different VAT
                        // number is imported as new.
                        if (fornitori.Any(x => string.Equals(StringUtils.FirstNotNullNotEmpty(x.CodiceFiscale), codiceFiscale, StringComparison.InvariantCultureIgnoreCase)
                                            && string.Equals(StringUtils.FirstNotNullNotEmpty(x.PartitaIva), partitaIva, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            AddSegnalazione(LivelloSegnalazione.Warning, "FORNITORI", "Riga {0}: fornitore {1} già presente, non importato", i, denominazione);
                            continue;
                        }

                        Step("\t{0}", denominazione);
                        var f = new Fornitore(uow);
                        f.SoggettoModello770 = true;
                        f.Denominazione = denominazione.SizedValue(250);
                        f.Cognome = ws.Get<string>(i, 2).SafeTrim().SizedValue(200);
                        f.Nome = ws.Get<string>(i, 3).SafeTrim().SizedValue(200);
                        f.CodiceFiscale = codiceFiscale.SizedValue(16);
                        f.PartitaIva = partitaIva.SizedValue(11);
                        f.IndirizzoFiscaleUsaIndirizzoNormale = true;
                        f.Indirizzo.Via = ws.Get<string>(i, 6).SafeTrim().SizedValue(200);
                        f.Indirizzo.Cap = ws.Get<string>(i, 7).SafeTrim().SizedValue(10);
                        f.Indirizzo.Comune = ws.Get<string>(i, 8).SafeTrim().SizedValue(200);
                        f.Indirizzo.SiglaProvincia = ws.Get<string>(i, 9).SafeTrim().SafeUpper().SizedValue(2);
                        ImportUtils.AddContatto(uow, f, ws.Get<string>(i, 10).SafeTrim(), TipoContatto.Telefono);
                        ImportUtils.AddContatto(uow, f, ws.Get<string>(i, 11).SafeTrim(), TipoContatto.Cellulare);
                        ImportUtils.AddContatto(uow, f, ws.Get<string>(i, 12).SafeTrim(), TipoContatto.Email);
                        ImportUtils.AddContatto(uow, f, ws.Get<string>(i, 13).SafeTrim(), TipoContatto.EmailPec);
                        // Spaces and dashes are removed before the length check, so an IBAN
                        // written in groups separated by spaces or dashes is accepted once its
                        // characters total 27.
                        var iban = ws.Get<string>(i, 14).SafeTrim().SafeReplace(" ", "").SafeReplace("-", "");
                        if (!string.IsNullOrEmpty(iban))
                        {
                            // Only the length is checked before DecodificaCodiceIban runs; a
                            // rejected IBAN still lets the supplier be imported, only without a
                            // bank account. An accepted one is linked both ways and marked as the
                            // default account.
                            if (iban.Length == 27)
                            {
                                var c = new ContoCorrenteFornitore(uow);
                                c.Fornitore = f;
                                c.DecodificaCodiceIban(iban);
                                c.Predefinito = true;
                                f.ContiCorrenti.Add(c);
                            }
                            else
                                AddSegnalazione(LivelloSegnalazione.Warning, "FORNITORI", "Riga {0}: IBAN {1} non valido, non importato", i, iban);
                        }
                        f.PercentualeRitenuta = ws.Get<int>(i, 15);
                        // Adding the new supplier to the list means a later row in the same file
                        // with the same fiscal code and VAT number is reported as already present.
                        fornitori.Add(f);
                        nuovi++;
                    }
                    Step("Fornitori da importare: {0}", nuovi);

                    // Notices are shown before the prompt, so the user sees skipped rows and
                    // rejected IBANs while deciding.
                    SegnalazioniUtils.ShowSegnalazioni(_segnalazioni, true);
                    // With zero new suppliers no prompt appears, and the run ends as cancelled
                    // without a commit.
                    if (nuovi > 0 && Msg.Confirm("Confermare l'importazione di {0} fornitori?", nuovi))
                    {
                        uow.CommitChanges();
                        Step("Importazione terminata");
                    }
                    else
                    {
                        Step("Importazione annullata");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one during the copy or conversion, lands here; since the
                // commit is the last step, an exception before it saves nothing.
                LogUI.ReportException(ex, "Importazione fornitori", true, true);
            }
        }
    }
}
