using System;
using System.Linq;
using MySqlConnector;

namespace Dorvotro.DB_interface
{
    /// <summary>
    /// A database, by its connection string; each context derived from it offers its tables.
    /// </summary>
    public class Dorvotro_db_context
    {
        public string m_connection_string { get; private set; }

        public Dorvotro_db_context(string p_connection_string)
        {
            m_connection_string = p_connection_string;
        }

        public MySqlConnection open()
        {
            var connection = new MySqlConnection(m_connection_string);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The name of the member of T whose number is stored; null for an unknown number.
        /// </summary>
        public static string enum_to_string<T>(int p_value) where T : struct, Enum
        {
            return Enum.GetName(typeof(T), p_value);
        }

        /// <summary>
        /// The names of the flags of T set in the stored number, comma-separated.
        /// </summary>
        public static string enum_flags_to_string<T>(int p_value) where T : struct, Enum
        {
            return string.Join(",", Enum.GetValues(typeof(T)).Cast<int>().Where(v => v != 0 && (p_value & v) == v).Select(v => Enum.GetName(typeof(T), v)));
        }
    }
}
