namespace TormeRa.Common.Extensions
{
    public static class ReportingStringExtensions
    {
        /// <summary>The text without the given prefix, when it starts with it (null stays null).</summary>
        public static string TrimStart(this string value, string prefisso)
        {
            if (value == null || string.IsNullOrEmpty(prefisso)) return value;
            return value.StartsWith(prefisso) ? value.Substring(prefisso.Length) : value;
        }
    }
}
