/*
 * Holds one contact read from the spreadsheet: its contact type and its reference value.
 */
using TormeRa.Common.Enums;
using OfficeOpenXml;

namespace TormeRa.ImportExport.Import.Excel
{
    public class ContattoXls
    {
        #region Properties

        public TipoContatto Tipo { get; set; }
        public string Riferimento { get; set; }

        #endregion
    }
}
