/*
 * Converter for fixed-length fields that writes nothing for an empty value and otherwise pads to
 * the given width.
 */
using System.Linq;
using FileHelpers;

namespace TormeRa.Tracciati.Converters
{
    public class AlignIfNotEmptyAttribute : ConverterBase
    {
        private readonly AlignMode _align;
        private readonly int _length;
        private readonly char _padding;

        public AlignIfNotEmptyAttribute(AlignMode align, int length, char padding = ' ')
        {
            _align = align;
            _length = length;
            _padding = padding;
        }

        public override object StringToField(string from)
        {
            // Reading passes the text through unchanged.
            return from;
        }

        public override string FieldToString(object from)
        {
            try
            {
                var value = from.ToString();
                // Null, empty or whitespace values give an empty string instead of a padded run of
                // fill characters.
                if(string.IsNullOrWhiteSpace(value))
                {
                    return string.Empty;
                }

                if (_align == AlignMode.Left)
                {
                    // Padding only lengthens the value, so a value longer than _length is kept
                    // whole; with Right, 5 and '0', "42" becomes "00042".
                    return value.PadRight(_length, _padding);
                }
                else
                {
                    return value.PadLeft(_length, _padding);
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
