/*
 * Builds one unit record from a worksheet row at fixed column positions, with one constructor for
 * the single-condominium layout and one for the layout with an added Condominio column. Text is
 * trimmed and clipped with SafeLeft, and the columns after Note give one millesimi value per name
 * in tabelle, in the same order.
 */
using TormeRa.Common.Extensions;
using OfficeOpenXml;
using System.Collections.Generic;

namespace TormeRa.ImportExport.Import.Excel
{
    public class UnitaXls
    {
        /// <summary>
        /// Codice is in column 1 through Note in column 11, and the millesimi value for tabelle[i]
        /// is in column 12 + i, so the third table is read from column 14. Zero values are omitted
        /// and a repeated name in tabelle would make Add throw. A call with only three arguments
        /// binds here rather than to the overload with the optional flag, because C# prefers the
        /// candidate that needs no default argument.
        /// </summary>
        public UnitaXls(ExcelWorksheet wks, int row, List<string> tabelle)
        {
            RowNumber = row;
            Codice = wks.Get<string>(row, 1).SafeTrim().SafeLeft(20);
            CodiceCorpo = wks.Get<string>(row, 2).SafeTrim();
            Descrizione = wks.Get<string>(row, 3).SafeTrim().SafeLeft(250);
            Gruppo = wks.Get<string>(row, 4).SafeTrim().SafeLeft(10);
            Piano = wks.Get<decimal>(row, 5);
            Classificazione = wks.Get<string>(row, 6).SafeTrim();
            Foglio = wks.Get<string>(row, 7).SafeTrim().SafeLeft(100);
            Mappale = wks.Get<string>(row, 8).SafeTrim().SafeLeft(100);
            Subalterno = wks.Get<string>(row, 9).SafeTrim().SafeLeft(100);
            Interno = wks.Get<string>(row, 10).SafeTrim().SafeLeft(100);
            Note = wks.Get<string>(row, 11).SafeTrim();
            Millesimi = new Dictionary<string, decimal>();
            for (int i = 0; i < tabelle.Count; i++)
            {
                decimal m = wks.Get<decimal>(row, 12 + i);
                if (m != 0)
                    Millesimi.Add(tabelle[i], m);
            }
        }

        public UnitaXls(ExcelWorksheet wks, int row, List<string> tabelle, bool multiCondom = false)
        {
            if (multiCondom)
            {
                // Condominio takes column 2, so every later field moves right by one: Note is at
                // 12 and the value for tabelle[i] at 13 + i.
                RowNumber = row;
                Codice = wks.Get<string>(row, 1).SafeTrim().SafeLeft(20);
                Condominio = wks.Get<string>(row, 2).SafeTrim();
                CodiceCorpo = wks.Get<string>(row, 3).SafeTrim();
                Descrizione = wks.Get<string>(row, 4).SafeTrim().SafeLeft(250);
                Gruppo = wks.Get<string>(row, 5).SafeTrim().SafeLeft(10);
                Piano = wks.Get<decimal>(row, 6);
                Classificazione = wks.Get<string>(row, 7).SafeTrim();
                Foglio = wks.Get<string>(row, 8).SafeTrim().SafeLeft(100);
                Mappale = wks.Get<string>(row, 9).SafeTrim().SafeLeft(100);
                Subalterno = wks.Get<string>(row, 10).SafeTrim().SafeLeft(100);
                Interno = wks.Get<string>(row, 11).SafeTrim().SafeLeft(100);
                Note = wks.Get<string>(row, 12).SafeTrim();
                Millesimi = new Dictionary<string, decimal>();
                for (int i = 0; i < tabelle.Count; i++)
                {
                    decimal m = wks.Get<decimal>(row, 13 + i);
                    if (m != 0)
                        Millesimi.Add(tabelle[i], m);
                }
            }
        }
        public int RowNumber { get; set; }
        public string Condominio { get; set; }
        public Dictionary<string, decimal> Millesimi { get; set; }
        public string Codice { get; set; }
        public string CodiceCorpo { get; set; }
        public string Descrizione { get; set; }
        public string Gruppo { get; set; }
        public decimal Piano { get; set; }
        public string Classificazione { get; set; }
        public string Foglio { get; set; }
        public string Mappale { get; set; }
        public string Subalterno { get; set; }
        public string Interno { get; set; }
        public string Note { get; set; }
    }
}
