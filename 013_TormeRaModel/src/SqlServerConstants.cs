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
