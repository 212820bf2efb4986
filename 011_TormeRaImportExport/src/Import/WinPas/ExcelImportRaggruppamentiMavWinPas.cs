/*
 * Sets the MAV grouping on unit owners from the first worksheet of an Excel file. Each row of that
 * sheet's used range becomes a WinPasRaggruppamentoMav. Owners are then matched through the OldId
 * values on building, unit and owner, and every change is saved by a single commit at the end.
 */
using TormeRa.Common.Interfaces;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Utils;
using TormeRa.Utils.ProgressManager;
using DevExpress.Spreadsheet;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.ImportExport.Import.WinPas
{
    public class ExcelImportRaggruppamentiMavWinPas : ProgressManager
    {
        public ExcelImportRaggruppamentiMavWinPas(IProgressReporter progress) : base(progress)
        {
        }

        /// <summary>
        /// A missing file only reports an error step and returns, so nothing is read or written.
        /// </summary>
        public void Execute(string fileExcel)
        {
            Step("Verifica esistenza file...");
            if (!FileUtils.EsisteFile(fileExcel))
            {
                Step("File inesistente....ERRORE!");
                return;
            }

            List<WinPasRaggruppamentoMav> listaRaggruppamenti = new List<WinPasRaggruppamentoMav>();
            Step("Caricamento dati...");
            using (Workbook wb = new Workbook())
            {
                wb.LoadDocument(fileExcel);
                Range range = wb.Worksheets[0].GetUsedRange();
                // Every row of the used range is read as data, starting at index 0. The first four
                // columns are read as numbers, and a cell value of 12.0 becomes 12.
                for (int i = 0; i < range.RowCount; i++)
                {
                    WinPasRaggruppamentoMav raggruppamentoMav = new WinPasRaggruppamentoMav();
                    raggruppamentoMav.IdImmobile = Convert.ToInt32(range[i, 0].Value.NumericValue);
                    raggruppamentoMav.IdUnita = Convert.ToInt32(range[i, 1].Value.NumericValue);
                    raggruppamentoMav.IdDatiUnitaImmobiliare = Convert.ToInt32(range[i, 2].Value.NumericValue);
                    raggruppamentoMav.Accorpamento = Convert.ToInt32(range[i, 3].Value.NumericValue);
                    listaRaggruppamenti.Add(raggruppamentoMav);
                }
            }
            Step("Aggiornamento intestatari...");
            Int32 elaborazioni = 0;
            // Changes are only saved by CommitChanges at the end. If an exception is thrown before
            // then, the unit of work is disposed with none of the updates saved.
            using (var uok = new UnitOfWork())
            {
                XPQuery<IntestatarioUnitaImmobiliare> intestatari = new XPQuery<IntestatarioUnitaImmobiliare>(uok);
                // Rows with Accorpamento 0 are skipped, so they never overwrite an owner's
                // existing grouping.
                foreach (WinPasRaggruppamentoMav wrm in listaRaggruppamenti.Where(x => x.Accorpamento != 0))
                {
                    // An owner is updated only when all three ids match its building, its unit and
                    // its own OldId. Several matching owners all receive the same value, and no
                    // match changes nothing.
                    intestatari.Where(i => i.Gestione.Condominio.OldId == wrm.IdImmobile && i.UnitaImmobiliare.OldId == wrm.IdUnita && i.OldId == wrm.IdDatiUnitaImmobiliare).ToList().ForEach(x => x.RaggruppamentoMav = wrm.Accorpamento);
                    elaborazioni++;
                    // Progress is reported every 100 processed rows, for example at 100 and 200
                    // but not at 150.
                    if (elaborazioni % 100 == 0)
                    {
                        Step("\telaborate {0} righe", elaborazioni);
                    }
                }
                Step("Conferma operazioni");
                uok.CommitChanges();
            }

        }
    }

    class WinPasRaggruppamentoMav
    {
        public Int32 IdImmobile { get; set; }
        public Int32 IdUnita { get; set; }
        public Int32 IdDatiUnitaImmobiliare { get; set; }
        public Int32 Accorpamento { get; set; }

    }

}
