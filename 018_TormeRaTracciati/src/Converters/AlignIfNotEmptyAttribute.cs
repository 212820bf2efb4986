using FileHelpers;


namespace TormeRa.Tracciati.Converters
{
    /// <summary>
    /// Allineamento delle stringhe a sinistra (Left) o destra (Rigth) basata su una lunghezza e un carattere di riempimento se il campo non è nullo o vuoto
    /// </summary>
    public class AlignIfNotEmptyAttribute : ConverterBase
    {
        private readonly AlignMode _align;
        private readonly int _length;
        private readonly char _padding;

        /// <summary>
        /// Initialize the align converter
        /// </summary>
        /// <param name="align">The align to use: Left or Rigth</param>
        /// <param name="length">The expected length of the resulting field</param>
        /// <param name="padding">The pad character to use</param>
        public AlignIfNotEmptyAttribute(AlignMode align, int length, char padding = ' ')
        {

            this._align = align;
            this._length = length;
            this._padding = padding;
        }

        /// <summary>Returns the field unchanged.</summary>
        /// <param name="from">The string read.</param>
        /// <returns>The same string.</returns>
        public override object StringToField(string from)
        {
            return from;
        }

        /// <summary>Add align and padding to the string.</summary>
        /// <param name="from">The object to align.</param>
        /// <returns>The aligned string.</returns>
        public override string FieldToString(object from)
        {
            // Any failure while formatting writes an empty string instead of stopping the write.
            try
            {
                var fromString = from?.ToString();
                // Null, empty or whitespace values are written as an empty string rather than a
                // run of padding, so blank fields stay blank.
                if (string.IsNullOrWhiteSpace(fromString))
                {
                    return string.Empty;
                }
                else
                {
                    // PadRight and PadLeft never shorten a string, so a value longer than the
                    // length is written whole.
                    if (this._align == AlignMode.Left)
                        return fromString.PadRight(this._length, this._padding);

                    return fromString.PadLeft(this._length, this._padding);
                }
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
