/*
 * Reads the EPPlus worksheet cell at a 1-based row and column, converted to T by GetValue.
 */
using OfficeOpenXml;

namespace TormeRa.ImportExport
{
    public static class WorkbookExtensions
    {
        public static T Get<T>(this ExcelWorksheet input, int row, int column)
        {
            return (input.Cells[row, column]).GetValue<T>();
        }
    }
}
