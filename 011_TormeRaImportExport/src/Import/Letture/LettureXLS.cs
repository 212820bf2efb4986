using TormeRa.Common;
using TormeRa.Common.Extensions;
using TormeRa.Model.Gestioni.Letture;
using TormeRa.Utils;
using DevExpress.Spreadsheet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TormeRa.ImportExport.Import.Letture;


namespace TormeRa.ImportExport.Import.Letture
{
    public class LettureXLS
    {
        public static void EsportaLetturaExcel(Lettura item)
        {
            var tempFile = FileUtils.GetTempFile(".xls");
            
            // The template is copied first so the save below writes only the temp file.
            File.Copy(ImportUtils.GetModelloLetture(), tempFile);
            var worbook = new Workbook();
            worbook.LoadDocument(tempFile);

            var sheet = worbook.Worksheets[0];
            
            // Sorted by unit code, then by Soggetto name, so rows for the same unit sit together.
            var lstIntestatari = item.Intestatari.OrderBy(i => i.Intestatario.CodiceUnitaInGestione).ThenBy(i =>  i.Intestatario.Soggetto.Denominazione).ToList();
            
            // Row 0 is left to the template header and data starts on the second sheet row, which
            // is why the locked range below starts at A2.
            var rowIndex = 1;


            foreach (var intestatario in lstIntestatari)
            {
                var columnIndex = 0;
                // Column A holds the Id as text, and ImportaLettureExcel parses it back with
                // Guid.TryParse to match the row.
                sheet.Cells[rowIndex, columnIndex++].SetValue($"{intestatario.Id.ToString()}");
                sheet.Cells[rowIndex, columnIndex++].SetValue(intestatario.Intestatario.Codice);
                sheet.Cells[rowIndex, columnIndex++].SetValue(intestatario.Intestatario.UnitaImmobiliare.Corpo?.Codice ?? "-");
                sheet.Cells[rowIndex, columnIndex++].SetValue(intestatario.Intestatario.CodiceUnitaInGestione);
                sheet.Cells[rowIndex, columnIndex++].SetValue(intestatario.Intestatario.UnitaImmobiliare.Subalterno);
                sheet.Cells[rowIndex, columnIndex++].SetValue(intestatario.Intestatario.UnitaImmobiliare.MatricolaContatore);
                sheet.Cells[rowIndex, columnIndex++].SetValue(intestatario.Intestatario.Soggetto.Denominazione);
                sheet.Cells[rowIndex, columnIndex++].SetValue(intestatario.Intestatario.SubentroIngresso);
                // Ninth and last column (index 8, column I), so no increment is needed.
                sheet.Cells[rowIndex, columnIndex].SetValue(intestatario.Intestatario.SubentroUscita);
                rowIndex++;
            }
            sheet.Range["$A:$XFD"].Protection.Locked = false; //Set all cells to not locked.
            // rowIndex ends one past the last written row, so with three entries the locked range
            // is A2:I4.
            sheet.Range[$"A2:I{rowIndex-1}"].Protection.Locked = true;
            sheet.Protect("123", WorksheetProtectionPermissions.Default);

            worbook.SaveDocument(tempFile);

            var proposedFileName = FileUtils.GetNomeFileEsportazione(item.Gestione.Condominio.Denominazione + " - " + item.Gestione.DescrizioneBreve + " - caricamento lettura.xls"); 
            FileUtils.EsportaFile(tempFile, proposedFileName);
        }

        /// <summary>
        /// Reads the first worksheet's used range, skips its top row as a header, and returns one
        /// RigaLetturaImport for each row whose first used cell parses as a Guid.
        /// </summary>
        public static List<RigaLetturaImport> ImportaLettureExcel(string fileName)
        { 
            var lst = new List<RigaLetturaImport>();
            
            var tempFile = FileUtils.GetTempFile(".xls");
            File.Copy(fileName, tempFile);
            var worbook = new Workbook();
            worbook.LoadDocument(tempFile);
            var sheet = worbook.Worksheets[0];

            var range = sheet.GetUsedRange();
            var iFirstRow = range.TopRowIndex + 1;
            var iFirstCol = range.LeftColumnIndex;
            var iLastRow = range.BottomRowIndex;


            for (int iRow = iFirstRow; iRow <= iLastRow; iRow++)
            {
                var row = sheet.Rows[iRow];
                var cell = row[iFirstCol];
                
                
                Guid id;
                if (Guid.TryParse(GetTesto(cell, Guid.Empty.ToString()), out id))
                {
                    // Readings are taken 9, 10 and 11 columns right of the first used column. When
                    // the used range starts in A, these are J, K and L, just past the locked
                    // export columns.
                    var iniziale = GetNumero(row[iFirstCol + 9]);
                    var finale = GetNumero(row[iFirstCol + 10]);
                    var consumo = GetNumero(row[iFirstCol + 11]);

                    var riga = new RigaLetturaImport();
                    riga.Id = id;
                    riga.Iniziale = iniziale;
                    riga.Finale = finale;
                    riga.Consumo = consumo;
                    lst.Add(riga);
                }

            }


            return lst;
        }


        /// <summary>
        /// Numeric cells are converted to decimal. Empty or non-numeric cells, such as a reading
        /// typed as text, give defaultValue, which is 0 unless a caller passes another value.
        /// </summary>
        private static decimal GetNumero(Cell cell, decimal defaultValue = 0)
        {
            if (cell.Value.IsEmpty)
            {
                return defaultValue;
            }

            if (cell.Value.IsNumeric)
            {
                return Convert.ToDecimal(cell.Value.NumericValue);
            }

            return defaultValue;
        }


        private static string GetTesto(Cell cell, string defaultValue = "")
        {
            if (cell.Value.IsEmpty)
            {
                return defaultValue;
            }


            // Falls back to ToString when TextValue is null, for example on a numeric cell.
            return cell.Value.TextValue ?? cell.Value.ToString();
        }



    }

    /// <summary>
    /// One imported sheet row: the Id written at export and three readings, each 0 if its cell was
    /// empty or not numeric.
    /// </summary>
    public class RigaLetturaImport
    {
        public Guid Id { get; set; }
        public decimal Iniziale { get; set; }
        public decimal Finale { get; set; }
        public decimal Consumo { get; set; }

    }
}
