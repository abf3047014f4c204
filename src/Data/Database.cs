using System;
using System.Collections.Generic;
using Npgsql;

namespace Reports.Data
{
    /// <summary>
    /// Runs the data layer's queries against the PostgreSQL database named by REPORTS_DB.
    /// </summary>
    internal static class Database
    {
        /// <summary>
        /// Reaches the local database that scripts/start-postgres creates.
        /// </summary>
        private const string DefaultConnectionString = "Host=localhost;Username=reports;Password=reports;Database=reports";

        /// <summary>
        /// Runs the query with the values as positional parameters ($1, $2, ...) and maps each row.
        /// </summary>
        internal static List<T> Query<T>(string sql, Func<NpgsqlDataReader, T> map, params object[] values)
        {
            var rows = new List<T>();
            using (var connection = new NpgsqlConnection(Environment.GetEnvironmentVariable("REPORTS_DB") ?? DefaultConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                foreach (var value in values)
                    command.Parameters.Add(new NpgsqlParameter {Value = value});
                connection.Open();
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(map(reader));
            }
            return rows;
        }
    }
}
