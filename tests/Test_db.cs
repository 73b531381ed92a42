/*
 * Runs SQL against the database named by DORVOTRO_DB, binding each extra argument by position.
 * load_stub sends a whole script file through the same path.
 */
using System;
using System.IO;
using Dorvotro.DB_interface;
using MySqlConnector;

namespace Tests
{
    /// <summary>
    /// The database of the setting DORVOTRO_DB; values go in as @p0, @p1, ...
    /// </summary>
    public static class Test_db
    {
        public static Dorvotro_db_context s_context = new Dorvotro_db_context(Environment.GetEnvironmentVariable("DORVOTRO_DB"));

        public static void exec(string p_sql, params object[] p_values)
        {
            // Each call opens its own connection from the shared context and disposes it when the
            // statement finishes.
            using (MySqlConnection connection = s_context.open())
            using (var command = new MySqlCommand(p_sql, connection))
            {
                for (int i = 0; i < p_values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, p_values[i]);
                }
                command.ExecuteNonQuery();
            }
        }

        public static void load_stub(string p_file)
        {
            // The path is resolved against the test binary directory, so the script must sit
            // beside the built tests. It goes as one command with no values bound.
            exec(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, p_file)));
        }
    }
}
