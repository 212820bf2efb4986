/*
 * Converts between decimals and text with a comma as the decimal mark: reading "1.234,56" drops
 * the dot and yields 1234.56, and writing gives two decimals, e.g. "1234,50".
 */
using System;
using System.Globalization;

using FileHelpers;

namespace TormeRa.Tracciati.Converters
{
    public class CommaDecimalConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return decimal.Parse(from.Replace(".", "").Replace(",", "."), CultureInfo.InvariantCulture);
        }

        public override string FieldToString(object from)
        {
            var dec = decimal.Parse(from.ToString());
            return string.Format("{0:0.00}", dec).Replace(".", ",");
        }
    }
}
