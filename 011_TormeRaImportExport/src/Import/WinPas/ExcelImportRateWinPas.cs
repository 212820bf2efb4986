/*
 * Overwrites the ordinary installment amounts of a budget with values read from the first
 * worksheet of an Excel file. The rows are loaded into WinPasRata objects and grouped per owner by
 * unit, owner and type ids. Each installment is then matched by its number. The budget objects are
 * changed in memory only, since no commit happens here.
 */
using TormeRa.Common.Interfaces;

using TormeRa.Model.Gestioni;
using TormeRa.Model.Gestioni.Intestatari;
using TormeRa.Model.Gestioni.PreventiviConsuntivi.Preventivi;
using TormeRa.Utils;
using TormeRa.Utils.ProgressManager;
using DevExpress.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TormeRa.ImportExport.Import.WinPas
{
    public class ExcelImportRateWinPas : ProgressManager
    {
        public ExcelImportRateWinPas(IProgressReporter progress) : base(progress)
        {
        }

        public void Execute(Preventivo preventivo, string fileExcel)
        {
            Step("Verifica esistenza file...");
            if (!FileUtils.EsisteFile(fileExcel))
            {
                Step("File inesistente....ERRORE!");
                return;
            }

            List<WinPasRata> listaRate = new List<WinPasRata>();
            Step("Caricamento dati...");
            using (Workbook wb = new Workbook())
            {
                wb.LoadDocument(fileExcel);
                Range range = wb.Worksheets[0].GetUsedRange();
                // Column 4 is not read. The amount comes from column 5, and the Tipo text in
                // column 3 is compared with the owner's SOldId.
                for (int i = 0; i < range.RowCount; i++)
                {
                    WinPasRata rata = new WinPasRata();
                    rata.NrRata = Convert.ToInt32(range[i, 0].Value.NumericValue);
                    rata.IdUnitaImmobiliare = Convert.ToInt32(range[i, 1].Value.NumericValue);
                    rata.IdDatiUnitaImmobiliare= Convert.ToInt32(range[i, 2].Value.NumericValue);
                    rata.Tipo = range[i, 3].Value.TextValue;
                    rata.Importo = Convert.ToDecimal(range[i, 5].Value.NumericValue);
                    listaRate.Add(rata);
                }
            }

            Step("Aggiorno rate correnti...");
            // Owners are processed in order of their subject's name, which also sets the order of
            // the progress messages.
            foreach (ProspettoIntestatario prospettoIntestatario in preventivo.ProspettiIntestatari.OrderBy(x => x.Intestatario.Soggetto.Denominazione))
            {
                Step("\taggiornamento {0}...", prospettoIntestatario.Intestatario.Soggetto.Denominazione);
                IntestatarioUnitaImmobiliare intestatario = prospettoIntestatario.Intestatario;
                var wrl = listaRate.Where(x => x.IdUnitaImmobiliare == intestatario.UnitaImmobiliare.OldId && x.IdDatiUnitaImmobiliare == intestatario.OldId && x.Tipo == intestatario.SOldId).ToList();
                // Only ordinary installments that are not takeovers are changed. The others keep
                // their current values.
                foreach (ProspettoRata rata in prospettoIntestatario.Rate.Where(x => x.TipoRata == TipoRata.Ordinaria && x.Ratasubentro == false))
                {
                    var v = wrl.FirstOrDefault(x => x.NrRata == rata.NumeroRata);
                    // An installment with no matching row gets an amount of 0. For example,
                    // installment 3 with rows only for numbers 1 and 2 is set to 0. In every case
                    // rounding, adjustment and payments are reset to 0.
                    rata.ImportoRata = (v !=null )? v.Importo : 0;
                    rata.Arrotondamento = 0;
                    rata.Conguaglio = 0;
                    rata.Versamenti = 0;
                }
            }
        }


    }
}
