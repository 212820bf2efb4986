/*
 * Date converter that accepts either of two formats when reading and writes only with the first
 * one.
 */
using System;
using System.Globalization;
using FileHelpers;

namespace TormeRa.Tracciati.Converters
{
    public class CsvDateTimeConverter : ConverterBase
    {
        private string[] _FormatStrings;

        public CsvDateTimeConverter(string format1, string format2)
        {
            _FormatStrings = new string[] { format1, format2 };
        }

        public override object StringToField(string from)
        {
            // Formats are tried in order with the invariant culture, and the first one that parses
            // the whole text wins.
            foreach (var formatString in _FormatStrings)
            {
                DateTime dt;
                if (DateTime.TryParseExact(from, formatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    return dt;
                }
            }

            // Text that matches neither format is reported to FileHelpers as a conversion error.
            throw new FileHelpers.ConvertException(from, typeof(DateTime));
        }

        public override string FieldToString(object from)
        {
            // A null value is written as an empty field.
            if (from == null)
                return string.Empty;

            return ((DateTime)from).ToString(_FormatStrings[0], CultureInfo.InvariantCulture);
        }
    }
}
