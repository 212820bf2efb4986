/*
 * Holds one unit's spending and deduction rate, and derives for templates the deductible amount
 * and the deduction type's XML description. Only TotaleSpese and the percentage are stored;
 * ImportoDetraibile is recomputed on every read.
 */
using TormeRa.Common.Extensions;
using TormeRa.Dto;
using TormeRa.Model.DetrazioniFiscali;
using System;

namespace TormeRa.Reporting.ModelloDataSources.DetrazioniFiscaliObsoleto
{
    public class SpesePerUnita : BaseModelloDataSource
    {
        public static void FillMergeFields(MergeFieldDefinition parent)
        {
            new MergeFieldDefinition(parent, "CodiceUnita", "Cod. Unita");
            // Unlike the other amounts, a zero total prints as 0.00 rather than a dash.
            var c = new MergeFieldDefinition(parent, "TotaleSpese", "Tot. Spese"); c.FormatExpression = "€ #,##0.00;;0.00";
            new MergeFieldDefinition(parent, "PercentualeDetrazione", "% Detrazione");
            new MergeFieldDefinition(parent, "TipologiaDetrazioneString", "Tipo Detrazione");
            var c1 = new MergeFieldDefinition(parent, "ImportoDetraibile", "Importo Detraibile"); c1.FormatExpression = "€ #,##0.00;;-";
        }

        public SpesePerUnita()
        {

        }

        /// <summary>
        /// Sample rows alternate rates: even indexes get 50 and odd ones 65, so with 1000 in spese
        /// ImportoDetraibile reads 500 or 650.
        /// </summary>
        public SpesePerUnita(int index)
        {
            CodiceUnita = TestData("UI", index);
            TotaleSpese = 1000;
            PercentualeDetrazione = index % 2 == 0 ? 50 : 65;
        }

        public Guid IdUnita { get; set; }
        public string CodiceUnita { get; set; }
        public decimal TotaleSpese { get; set; }
        /// <summary>
        /// A whole-number percentage; it is multiplied into the decimal total, so no integer
        /// division takes place.
        /// </summary>
        public int PercentualeDetrazione { get; set; }
        public TipologiaInterventoDetrazione TipologiaDetrazione { get; set; }

        public string TipologiaDetrazioneString
        {
            get
            {
                return TipologiaDetrazione.GetDescrizioneXml();
            }
        }

        public decimal ImportoDetraibile
        {
            get
            {
                // Math.Round uses banker's rounding by default: 333.33 at 65 gives 216.6645, kept
                // as 216.66, while an exact midpoint such as 0.125 rounds to the even 0.12.
                return Math.Round(TotaleSpese * PercentualeDetrazione / 100.00m, 2);
            }
        }
    }
}
