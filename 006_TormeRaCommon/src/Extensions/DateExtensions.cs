using System.Linq;

namespace TormeRa.Common.Extensions
{
    public static class DateExtensions
    {
        /// <summary>The date as a T-SQL literal, quotes included: 31/12/2024 gives '20241231'.</summary>
        public static string ToSqlDate(this DateTime value) => $"'{value:yyyyMMdd}'";

        /// <summary>The same instant as wall-clock time in Italy (CET/CEST).</summary>
        public static DateTime ToItalianDateTime(this DateTimeOffset value)
        {
            var zone = TimeZoneInfo.GetSystemTimeZones().FirstOrDefault(z => z.Id == "Europe/Rome" || z.Id == "W. Europe Standard Time");
            return zone == null ? value.ToOffset(TimeSpan.FromHours(1)).DateTime : TimeZoneInfo.ConvertTime(value, zone).DateTime;
        }

        /// <summary>
        /// The date itself, or the first following day that is neither Saturday, Sunday nor an
        /// Italian public holiday.
        /// </summary>
        public static DateTime GetNoWeekEndNoHoliday(this DateTime value)
        {
            var date = value;
            while (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday || IsFestivo(date))
            {
                date = date.AddDays(1);
            }

            return date;
        }

        private static bool IsFestivo(DateTime date)
        {
            var fisse = new[] { (1, 1), (1, 6), (4, 25), (5, 1), (6, 2), (8, 15), (11, 1), (12, 8), (12, 25), (12, 26) };
            return fisse.Contains((date.Month, date.Day)) || date.Date == Pasqua(date.Year).AddDays(1);
        }

        // Easter Sunday (Gregorian calendar, anonymous algorithm).
        private static DateTime Pasqua(int year)
        {
            int a = year % 19, b = year / 100, c = year % 100, d = b / 4, e = b % 4;
            int f = (b + 8) / 25, g = (b - f + 1) / 3, h = (19 * a + b - d - g + 15) % 30;
            int i = c / 4, k = c % 4, l = (32 + 2 * e + 2 * i - h - k) % 7, m = (a + 11 * h + 22 * l) / 451;
            int month = (h + l - 7 * m + 114) / 31, day = (h + l - 7 * m + 114) % 31 + 1;
            return new DateTime(year, month, day);
        }
    }
}
