using System;
using System.Globalization;
using FileHelpers;

namespace TormeRa.Tracciati.Converters
{
    /// <summary>
    /// Optional dates (DateTime?) in a given format: a null date is written as the given null
    /// value (padded by the field's alignment), and an empty or blank field, or one equal to the
    /// null value, reads back as null.
    /// </summary>
    public class DateTimeOptionalConverter : ConverterBase
    {
        private readonly string _format;
        private readonly string _valoreNullo;

        public DateTimeOptionalConverter(string format, string valoreNullo)
        {
            _format = format;
            _valoreNullo = valoreNullo ?? string.Empty;
        }

        protected override bool CustomNullHandling => true;

        public override object StringToField(string from)
        {
            if (string.IsNullOrWhiteSpace(from) || from.Trim() == _valoreNullo.Trim() || from.Trim().Trim('0').Length == 0)
            {
                return null;
            }
            return DateTime.ParseExact(from.Trim(), _format, CultureInfo.InvariantCulture);
        }

        public override string FieldToString(object from)
        {
            if (from == null)
            {
                return _valoreNullo;
            }
            return ((DateTime)from).ToString(_format, CultureInfo.InvariantCulture);
        }
    }
}
