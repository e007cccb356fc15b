/*
 * Writes and clears test rows through one shared Npgsql data source. Reset and Insert both hand
 * their values to Execute as numbered parameters @p0, @p1 and so on, so no value is spliced into
 * the SQL text.
 */
using System;
using Npgsql;

namespace TherapyData.Tests
{
    /// <summary>
    /// Writes a test's own rows into the database that db/setup.sh made.
    /// </summary>
    internal static class Db
    {
        /// <summary>
        /// Built once for the whole test run from THERAPYDATA_CONNECTION, or from the local default
        /// when that variable is unset.
        /// </summary>
        private static readonly NpgsqlDataSource _dataSource = NpgsqlDataSource.Create(
            Environment.GetEnvironmentVariable("THERAPYDATA_CONNECTION") ?? "Host=localhost;Database=therapydata;Username=therapydata;Password=therapydata");

        /// <summary>
        /// Deletes the patient's rows and those of its interactions, numbered patientId * 10 to patientId * 10 + 9.
        /// </summary>
        public static void Reset(int patientId)
        {
            Execute("DELETE FROM therapy_session WHERE patient_id = @p0; DELETE FROM date_offset WHERE patient_id = @p0; "
                + "DELETE FROM wavelet WHERE interaction_id / 10 = @p0; DELETE FROM device_setting WHERE interaction_id / 10 = @p0", patientId);
        }

        public static void Insert(string table, params object[] values)
        {
            string[] names = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                names[i] = "@p" + i;
            }
            Execute(String.Format("INSERT INTO {0} VALUES ({1})", table, String.Join(", ", names)), values);
        }

        private static void Execute(string sql, params object[] values)
        {
            using (NpgsqlCommand command = _dataSource.CreateCommand(sql))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // A null value is sent as DBNull.Value so that it is stored as SQL NULL.
                    command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
