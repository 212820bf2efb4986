using System;

namespace TormeRa.Model
{
    public static class SqlServerConstants
    {
        /// <summary>
        /// The lowest value the SQL Server datetime type accepts.
        /// </summary>
        public static readonly DateTime MinSqlDate = new DateTime(1753, 1, 1);

        /// <summary>
        /// Shortest text a required column takes, and the most characters an nvarchar(max) column
        /// holds (2^30 - 1).
        /// </summary>
        public const int MinCharacterLength = 1;
        public const int MaxCharacterLimit = 1073741823;

        /// <summary>
        /// Raises earlier values, such as DateTime.MinValue, to MinSqlDate; later values pass
        /// through unchanged.
        /// </summary>
        public static DateTime FixDate(DateTime value)
        {
            if (value < MinSqlDate)
            {
                return MinSqlDate;
            }
            return value;
        }
    }
}
