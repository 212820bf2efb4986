namespace TormeRa.Common.Utils
{
    public static class DateUtils
    {
        public static DateTime GetMax(DateTime a, DateTime b) => a > b ? a : b;

        public static DateTime GetMin(DateTime a, DateTime b) => a < b ? a : b;

        /// <summary>
        /// Days from inizio to fine, counting the last day when includiUltimo is set: 1 to 31
        /// January gives 31, or 30 without the last day. A fine before inizio gives 0 or less.
        /// </summary>
        public static int GetGiorniPeriodo(DateTime inizio, DateTime fine, bool includiUltimo = true)
        {
            return (fine.Date - inizio.Date).Days + (includiUltimo ? 1 : 0);
        }

        /// <summary>
        /// Days the two periods have in common, counted as GetGiorniPeriodo does; 0 when they do
        /// not overlap.
        /// </summary>
        public static int GetGiorniIntersezione(DateTime inizio1, DateTime fine1, DateTime inizio2, DateTime fine2, bool includiUltimo = true)
        {
            var inizio = GetMax(inizio1.Date, inizio2.Date);
            var fine = GetMin(fine1.Date, fine2.Date);
            return fine < inizio ? 0 : Math.Max(GetGiorniPeriodo(inizio, fine, includiUltimo), 0);
        }

        /// <summary>Whether the date falls between inizio and fine, both days included.</summary>
        public static bool DataInPeriodo(DateTime inizio, DateTime fine, DateTime data)
        {
            return data.Date >= inizio.Date && data.Date <= fine.Date;
        }
    }
}
