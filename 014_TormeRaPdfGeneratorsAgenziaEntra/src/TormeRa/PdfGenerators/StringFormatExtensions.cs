namespace TormeRa.PdfGenerators
{
    public static class StringFormatExtensions
    {
        /// <summary>string.Format with the string as the format: "{0:dd}".With(date).</summary>
        public static string With(this string format, params object[] args) => string.Format(format, args);
    }
}
