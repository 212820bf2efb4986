/*
 * Address read from a sheet; IsCompilato is true only when street, postal code, comune and
 * province are all non-empty, while Civico and Localita may be empty.
 */
using TormeRa.Common.Utils;

namespace TormeRa.ImportExport.Import.Excel
{
    public class IndirizzoXls
    {
        public string Via { get; set; }
        public string Civico { get; set; }
        public string Localita { get; set; }
        public string Cap { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }

        public bool IsCompilato()
        {
            return !StringUtils.AnyNullOrEmpty(Via, Cap, Comune, Provincia);
        }
    }
}
