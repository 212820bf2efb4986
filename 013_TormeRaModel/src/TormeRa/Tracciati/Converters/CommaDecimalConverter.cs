/*
 * Converts between decimals and text that uses a comma for decimals and a dot for thousands.
 */
using System;
using FileHelpers;
using System.Globalization;

namespace TormeRa.Tracciati.Converters
{
    public class CommaDecimalConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            // "1.234,56" loses its dots, then its comma becomes a dot, giving 1234.56.
            var value = decimal.Parse(from.Replace(".", "").Replace(",", "."), CultureInfo.InvariantCulture);

            return value;
        }

        public override string FieldToString(object from)
        {

            var decValue = decimal.Parse(from.ToString());
            var floatvar = string.Format("{0:0.00}", decValue);
            // Under a dot-decimal culture 1234.5 is formatted as "1234.50" and becomes "1234,50".
            var value = floatvar.Replace(".", ",");
            return value;
        }
    }
}
