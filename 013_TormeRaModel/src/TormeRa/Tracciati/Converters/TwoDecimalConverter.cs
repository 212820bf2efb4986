/*
 * Maps implied two-decimal text to decimals: "123456" reads as 1234.56, and 12.34 writes as
 * "1234".
 */
using System;
using FileHelpers;

namespace TormeRa.Tracciati.Converters
{
    public class TwoDecimalConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return Decimal.Parse(from) / 100;
        }

        public override string FieldToString(object from)
        {
            // The value is scaled by 100 and rounded to a whole number, so any further decimals
            // are lost.
            return Math.Round((decimal.Parse(from.ToString()) * 100)).ToString();
        }
    }
}
