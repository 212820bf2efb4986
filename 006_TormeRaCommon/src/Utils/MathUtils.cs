namespace TormeRa.Common.Utils
{
    public static class MathUtils
    {
        /// <summary>Cuts the value to the given decimal places without rounding: 1.239 gives 1.23.</summary>
        public static decimal TruncateDecimal(decimal value, int decimals)
        {
            var factor = (decimal)Math.Pow(10, decimals);
            return Math.Truncate(value * factor) / factor;
        }
    }
}
