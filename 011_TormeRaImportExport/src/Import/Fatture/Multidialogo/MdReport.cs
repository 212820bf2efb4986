/*
 * Describes a report of one send batch and derives accounting figures from it. MdReport keeps the
 * batch fields, prices and VAT rates as text, plus one MdDestinatario per recipient. MdExtensions
 * splits the cost per recipient into SuddivisioneImporto rows. It also divides the batch prices
 * into a taxable part and an untaxed expense part, judging each price by the VAT rate text in a
 * second report. Unreadable amounts and rates count as 0 instead of raising errors. MdReportSingle
 * wraps one report with a status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TormeRa.Common.Extensions;

namespace TormeRa.ImportExport.Import.Fatture.Multidialogo
{
    public class MdReport
    {
        #region dettaglio
        public string sendcode { get; set; }
        public DateTime creation_iso { get; set; }
        public DateTime delivery_iso { get; set; }
        public string memo { get; set; }
        public int recipient { get; set; }
        public int sent { get; set; }
        public int enable { get; set; }
        public string status { get; set; }
        public string author { get; set; }
        public string author_username { get; set; }
        public string type { get; set; }
        public string notification { get; set; }
        public string report_link { get; set; }
        public DateTime link_expiration { get; set; }
        public string invoice_number { get; set; }
        public DateTime invoice_data { get; set; }
        public string invoice_link { get; set; }
        public string total_price { get; set; }
        public string print_price { get; set; }
        public string postage_price_pt { get; set; }
        public string postage_price_tnt { get; set; }
        public string inserts_price { get; set; }
        public string postage_price { get; set; }
        public string staple_price { get; set; }
        public string realtime_price { get; set; }
        public string tax_price { get; set; }
        public string extra_price { get; set; }
        public string print_price_iva { get; set; }
        public string postage_price_pt_iva { get; set; }
        public string postage_price_tnt_iva { get; set; }
        public string inserts_price_iva { get; set; }
        public string staple_price_iva { get; set; }
        public string realtime_price_iva { get; set; }
        public string tax_price_iva { get; set; }
        public string extra_price_iva { get; set; }
        public int is_price_confirmed { get; set; }
        public int indirect_payment { get; set; }
        public MdDestinatario[] dest { get; set; }
        #endregion
    }

    public static class MdExtensions
    {
        /// <summary>
        /// Builds one row per entry of dest and copies the batch code, delivery date and memo to
        /// every row. Neither dest nor each recipient's costo is checked, so both must be non-null.
        /// </summary>
        public static List<SuddivisioneImporto> GetSuddivisioneImporti(this MdReport input)
        {
            var result = new List<SuddivisioneImporto>();
            foreach (var destinatario in input.dest)
            {
                var info = new SuddivisioneImporto();

                info.RiferimentoDistintaTesto = input.sendcode;
                info.DataDistinta = input.delivery_iso;
                info.Denominazione = destinatario.denominazione;
                info.Indirizzo = destinatario.indirizzo;
                info.NoteDistinta = input.memo;
                info.Cap = destinatario.cap;
                info.Comune = destinatario.comune;
                info.Provincia = destinatario.provincia;
                info.Importo = destinatario.costo.totale;
                info.TrackNumber = destinatario.track_number;

                // A missing custom array, or a RIFERIMENTO value that is not a GUID, is swallowed
                // here; IdSoggetto stays at its default and the row is still added.
                try
                {

                    var idSoggetto = destinatario.custom.FirstOrDefault(x => x.nome == "RIFERIMENTO");
                    if (idSoggetto != null)
                    {
                        info.IdSoggetto = Guid.Parse(idSoggetto.valore);
                    }
                }
                catch
                {
                }

                result.Add(info);

            }


            return result;
        }

        /// <summary>
        /// Reads an amount through a selector. With scorporaIva set and a rate selector given, it
        /// removes VAT from a gross amount: "12,20" at "22%" gives 12.20 * 100 / 122 = 10.00,
        /// rounded to 2 places with Math.Round's default banker's rounding. Any exception,
        /// including one thrown by a selector, yields 0.
        /// </summary>
        public static decimal GetImporto<T>(this T input, Func<T, string> testoImporto, Func<T, string> testoIva = null,
            bool scorporaIva = false)
        {
            try
            {
                var importo = GetImporto(testoImporto(input));
                if (scorporaIva && (null != testoIva))
                {
                    var aliquotaIva = GetAliquotaIva(testoIva(input));
                    return Math.Round(importo * 100 / (100 + aliquotaIva), 2);
                }
                return importo;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Trims, removes % and parses an integer, so "22%" gives 22. A fractional rate such as
        /// "10,5", non-numeric text, or null all give 0, which the split methods below count as a
        /// zero rate.
        /// </summary>
        private static int GetAliquotaIva(string input)
        {
            try
            {
                return int.Parse(input.SafeTrim().SafeReplace("%", ""));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Accepts a comma or a point as decimal separator by turning commas into points and
        /// parsing with the invariant culture, so "3,50" and "3.50" both give 3.50. Null or
        /// unparseable text gives 0.
        /// </summary>
        private static decimal GetImporto(string input)
        {
            try
            {
                return decimal.Parse(input.SafeTrim().SafeReplace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Adds the eight component prices of input whose rate in reportConIva parses to a non-zero
        /// value. Amounts and rates may come from two different reports, or from the same one
        /// passed twice. total_price and postage_price are never counted.
        /// </summary>
        public static decimal GetImponibile(this MdReport input, MdReport reportConIva)
        {
            var result = 0m;

            if (GetAliquotaIva(reportConIva.print_price_iva) != 0)
                result += GetImporto(input.print_price);

            if (GetAliquotaIva(reportConIva.postage_price_pt_iva) != 0)
                result += GetImporto(input.postage_price_pt);

            if (GetAliquotaIva(reportConIva.postage_price_tnt_iva) != 0)
                result += GetImporto(input.postage_price_tnt);

            if (GetAliquotaIva(reportConIva.inserts_price_iva) != 0)
                result += GetImporto(input.inserts_price);

            if (GetAliquotaIva(reportConIva.staple_price_iva) != 0)
                result += GetImporto(input.staple_price);

            if (GetAliquotaIva(reportConIva.realtime_price_iva) != 0)
                result += GetImporto(input.realtime_price);

            if (GetAliquotaIva(reportConIva.tax_price_iva) != 0)
                result += GetImporto(input.tax_price);

            if (GetAliquotaIva(reportConIva.extra_price_iva) != 0)
                result += GetImporto(input.extra_price);

            return result;
        }

        /// <summary>
        /// Counterpart of GetImponibile: it adds the same eight prices when their rate is 0 or
        /// unreadable, so each price lands in exactly one of the two sums. Example: print_price
        /// "10,00" at rate "22%" and postage_price_pt "5,00" at rate "0" give 10.00 taxable and
        /// 5.00 here.
        /// </summary>
        public static decimal GetSpeseSenzaIva(this MdReport input, MdReport reportConIva)
        {
            var result = 0m;

            if (GetAliquotaIva(reportConIva.postage_price_pt_iva) == 0)
                result += GetImporto(input.postage_price_pt);

            if (GetAliquotaIva(reportConIva.postage_price_tnt_iva) == 0)
                result += GetImporto(input.postage_price_tnt);

            if (GetAliquotaIva(reportConIva.inserts_price_iva) == 0)
                result += GetImporto(input.inserts_price);

            if (GetAliquotaIva(reportConIva.print_price_iva) == 0)
                result += GetImporto(input.print_price);

            if (GetAliquotaIva(reportConIva.staple_price_iva) == 0)
                result += GetImporto(input.staple_price);

            if (GetAliquotaIva(reportConIva.realtime_price_iva) == 0)
                result += GetImporto(input.realtime_price);

            if (GetAliquotaIva(reportConIva.tax_price_iva) == 0)
                result += GetImporto(input.tax_price);

            if (GetAliquotaIva(reportConIva.extra_price_iva) == 0)
                result += GetImporto(input.extra_price);

            return result;
        }
    }
    #region single
    /// <summary>
    /// Envelope for a single report and its status text, where MdReportList carries an array.
    /// </summary>
    public class MdReportSingle
    {
        public MdReport report { get; set; }
        public string status { get; set; }
    }
    #endregion
}
