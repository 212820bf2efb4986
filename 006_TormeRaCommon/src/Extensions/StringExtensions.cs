using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TormeRa.Common.Extensions
{
    /// <summary>
    /// String helpers. The Safe* methods are the string methods of the same name that return null
    /// for a null string instead of throwing, and clamp lengths and positions to the text.
    /// </summary>
    public static class StringExtensions
    {
        // Characters Windows refuses in a file name, plus the platform's own list.
        private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars()
            .Concat(new[] { '"', '<', '>', '|', ':', '*', '?', '\\', '/' })
            .Concat(Enumerable.Range(0, 32).Select(i => (char)i)).Distinct().ToArray();

        // Same list without the folder separators and the drive colon.
        private static readonly char[] InvalidDirectoryChars = InvalidFileNameChars.Where(c => c != '\\' && c != '/' && c != ':').ToArray();

        public static string SafeUpper(this string value) => value?.ToUpper();

        public static string SafeLower(this string value) => value?.ToLower();

        public static string SafeTrim(this string value) => value?.Trim();

        /// <summary>The first <paramref name="length"/> characters, or the whole text when shorter.</summary>
        public static string SafeLeft(this string value, int length)
        {
            if (value == null || value.Length <= length)
            {
                return value;
            }

            return value.Substring(0, Math.Max(length, 0));
        }

        /// <summary>The last <paramref name="length"/> characters, or the whole text when shorter.</summary>
        public static string SafeRight(this string value, int length)
        {
            if (value == null || value.Length <= length)
            {
                return value;
            }

            return value.Substring(value.Length - Math.Max(length, 0));
        }

        /// <summary>The value cut to the size of the field it goes into.</summary>
        public static string SizedValue(this string value, int size) => value.SafeLeft(size);

        /// <summary>
        /// The text cut to at most <paramref name="length"/> characters (the caller truncates a
        /// value to its column size with it), as SafeSubstring(0, length).
        /// </summary>
        public static string SafeSubstring(this string value, int length) => value.SafeSubstring(0, length);

        /// <summary>Like Substring, but a start past the end gives "" and a length past the end stops at the end.</summary>
        public static string SafeSubstring(this string value, int startIndex, int length)
        {
            if (value == null)
            {
                return null;
            }

            startIndex = Math.Max(startIndex, 0);
            if (startIndex >= value.Length || length <= 0)
            {
                return string.Empty;
            }

            return value.Substring(startIndex, Math.Min(length, value.Length - startIndex));
        }

        public static string SafeReplace(this string value, string oldValue, string newValue) => value?.Replace(oldValue, newValue);

        /// <summary>Every character of <paramref name="oldChars"/> becomes <paramref name="newChar"/>.</summary>
        public static string SafeReplace(this string value, char[] oldChars, char newChar)
        {
            if (value == null || oldChars == null)
            {
                return value;
            }

            return new string(value.Select(c => oldChars.Contains(c) ? newChar : c).ToArray());
        }

        public static string SafePadLeft(this string value, int totalWidth, char paddingChar) => value?.PadLeft(totalWidth, paddingChar);

        public static string SafePadRight(this string value, int totalWidth, char paddingChar) => value?.PadRight(totalWidth, paddingChar);

        /// <summary>A null string gives an empty array.</summary>
        public static string[] SafeSplit(this string value, char separator) => value?.Split(separator) ?? new string[0];

        /// <summary>First letter upper case, the rest lower case: "CHIUSO" gives "Chiuso".</summary>
        public static string Capitalize(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return value.Substring(0, 1).ToUpper() + value.Substring(1).ToLower();
        }

        /// <summary>Removes the characters a file name cannot hold ("a/b:c.pdf" gives "abc.pdf").</summary>
        public static string SafeRemoveFileNameInvalidChars(this string value)
        {
            if (value == null)
            {
                return null;
            }

            return new string(value.Where(c => !InvalidFileNameChars.Contains(c)).ToArray());
        }

        public static string RimuoviCaratteriNonValidiDaNomeFile(this string value) => value.SafeRemoveFileNameInvalidChars();

        /// <summary>Removes the characters a path cannot hold, keeping the folder separators.</summary>
        public static string RimuoviCaratteriNonValidiDaNomeDirectory(this string value)
        {
            if (value == null)
            {
                return null;
            }

            return new string(value.Where(c => !InvalidDirectoryChars.Contains(c)).ToArray());
        }

        /// <summary>
        /// Fills "{Name}" placeholders with the values of the source's properties. A path such as
        /// "{Indirizzo!.Via}" reads nested properties ('!' marks a step that may be null); a null
        /// anywhere gives "". A format may follow a colon: "{Data:dd/MM/yyyy}". "{{" and "}}" are
        /// literal braces.
        /// </summary>
        public static string FormatWith(this string format, object source)
        {
            if (format == null)
            {
                return null;
            }

            var result = Regex.Replace(format, @"(?<!\{)\{([^{}:]+)(?::([^{}]*))?\}(?!\})", m =>
            {
                object current = source;
                foreach (var step in m.Groups[1].Value.Split('.'))
                {
                    if (current == null)
                    {
                        break;
                    }

                    var name = step.Trim().TrimEnd('!');
                    var property = current.GetType().GetProperty(name);
                    if (property == null)
                    {
                        throw new FormatException($"'{name}' is not a property of {current.GetType().Name}.");
                    }

                    current = property.GetValue(current, null);
                }

                if (current == null)
                {
                    return string.Empty;
                }

                return m.Groups[2].Success && current is IFormattable formattable
                    ? formattable.ToString(m.Groups[2].Value, CultureInfo.CurrentCulture)
                    : current.ToString();
            });

            return result.Replace("{{", "{").Replace("}}", "}");
        }

        public static byte[] ToBytes(this string value) => value == null ? null : Encoding.UTF8.GetBytes(value);

        public static string DecodeUTF8(this byte[] value) => value == null ? null : Encoding.UTF8.GetString(value);

        /// <summary>string.Join over the sequence.</summary>
        public static string Join(this IEnumerable<string> values, string separator) => string.Join(separator, values);

        /// <summary>The first value that is neither null nor empty, or null.</summary>
        public static string FirstNotNullNotEmpty(this IEnumerable<string> values) => values?.FirstOrDefault(v => !string.IsNullOrEmpty(v));
    }
}
