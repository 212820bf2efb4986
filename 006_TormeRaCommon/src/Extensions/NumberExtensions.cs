/*
 * Rounding shorthands for decimals and a formatter that turns a byte count into a one-decimal size
 * with a unit.
 */
namespace TormeRa.Common.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>decimal.Round to <paramref name="decimals"/> places (2 unless told).</summary>
        public static decimal Round(this decimal value, int decimals = 2) => decimal.Round(value, decimals);

        /// <summary>
        /// Same as Round above, but with an explicit midpoint rule; without a mode, decimal.Round
        /// rounds midpoints to even, so 2.345 gives 2.34.
        /// </summary>
        public static decimal Round(this decimal value, int decimals, MidpointRounding mode) => decimal.Round(value, decimals, mode);

        /// <summary>A byte count as text with its unit: 1536 gives "1.5 KB".</summary>
        public static string ToFileSize(this long bytes)
        {
            string[] units = { "B", "KB", "MB", "GB", "TB" };
            double size = bytes;
            var unit = 0;
            // Divides by 1024 until the size is below 1024 or the unit reaches TB; 1536 takes one
            // step, giving 1.5 and "KB". Math.Abs lets negative counts scale too.
            while (Math.Abs(size) >= 1024 && unit < units.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            // The invariant culture always makes the decimal point '.', and "0.#" shows at most
            // one decimal, so 1024 prints as "1 KB".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.#} {1}", size, units[unit]);
        }
    }
}
