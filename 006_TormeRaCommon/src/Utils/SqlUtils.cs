using System.Data.SqlClient;

namespace TormeRa.Common.Utils
{
    /// <summary>
    /// Runs commands on a SQL Server database given by its connection string.
    /// </summary>
    public class SqlUtils
    {
        private readonly string _connectionString;

        public SqlUtils(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>Runs the command with its parameters; returns the number of rows affected.</summary>
        public int ExecuteSqlCommand(string query, params SqlParameter[] parameters)
        {
            using (var connection = new SqlConnection(_connectionString))
            using (var command = new SqlCommand(query, connection))
            {
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }

                connection.Open();
                return command.ExecuteNonQuery();
            }
        }
    }
}
