/*
 * Checks that an opened Excel package has the four worksheets the import reads: CONDOMINIO,
 * GESTIONE, UNITA and INTESTATARI. It returns one error-level Segnalazione, in the STRUTTURA FILE
 * category, for each sheet that is missing.
 */
using TormeRa.Common.Segnalazioni;
using OfficeOpenXml;
using System.Collections.Generic;

namespace TormeRa.ImportExport.Import.Excel
{
    public class ExcelReaderUtils
    {
        public ExcelReaderUtils()
        {
        }

        /// <summary>
        /// Each sheet is tested on its own, so a file lacking all four yields four entries. An
        /// empty list means the structure passed. Lookup is by sheet name through the Worksheets
        /// indexer, and a null result counts as absent.
        /// </summary>
        public List<Segnalazione> VerifyData(ExcelPackage package)
        {
            var lista = new List<Segnalazione>();

            if (package.Workbook.Worksheets["CONDOMINIO"] == null)
            {
                lista.Add(new Segnalazione(LivelloSegnalazione.Errore, "STRUTTURA FILE", "Scheda CONDOMINIO non presente in file selezionato"));
            }

            if (package.Workbook.Worksheets["GESTIONE"] == null)
            {
                lista.Add(new Segnalazione(LivelloSegnalazione.Errore, "STRUTTURA FILE", "Scheda GESTIONE non presente in file selezionato"));
            }

            if (package.Workbook.Worksheets["UNITA"] == null)
            {
                lista.Add(new Segnalazione(LivelloSegnalazione.Errore, "STRUTTURA FILE", "Scheda UNITA non presente in file selezionato"));
            }

            if (package.Workbook.Worksheets["INTESTATARI"] == null)
            {
                lista.Add(new Segnalazione(LivelloSegnalazione.Errore, "STRUTTURA FILE", "Scheda INTESTATARI non presente in file selezionato"));
            }

            return lista;
        }
    }
}
