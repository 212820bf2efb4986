/*
 * Reads dates by trying the two exact formats in the order given, with the invariant culture, and
 * returns the first match. It throws ConvertException when neither format fits, and writing uses
 * only the first format.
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
            foreach (var item in _FormatStrings)
            {
                if (DateTime.TryParseExact(from, item, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                {
                    return result;
                }
            }

            throw new ConvertException(from, typeof(DateTime));
        }

        public override string FieldToString(object from)
        {
            // A null value writes an empty field; any other value is cast to DateTime, so it must
            // be one.
            if (from == null)
                return string.Empty;

            return ((DateTime)from).ToString(_FormatStrings[0], CultureInfo.InvariantCulture);
        }
    }
}
