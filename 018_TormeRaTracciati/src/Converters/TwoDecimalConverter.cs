/*
 * Stores amounts as whole hundredths: reading "12345" gives 123.45, and writing 123.456 gives
 * 12345.6, which is rounded to "12346".
 */
using System;

using FileHelpers;

namespace TormeRa.Tracciati.Converters
{
    public class TwoDecimalConverter : ConverterBase
    {
        public override object StringToField(string from)
        {
            return decimal.Parse(from) / 100;
        }

        public override string FieldToString(object from)
        {
            return Math.Round(decimal.Parse(from.ToString()) * 100).ToString();
        }
    }
}
