/*
 * Maps a row class to a MySQL table by reflection, once per closed type T. select builds a SELECT
 * over the m_ properties and copies reader column i into property i through from_db; find_id,
 * find_single and find_list all go through it, and single then demands exactly one row.
 * create_table turns the same properties and their attributes into CREATE TABLE. Each query opens
 * and disposes its own connection, and a MySqlException comes back as text in errors with a null
 * or default result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MySqlConnector;

namespace Dorvotro.DB_interface
{
    /// <summary>
    /// The table of row class T: the one its [Table] attribute names, each property m_X being
    /// column X.
    /// </summary>
    public class Db_table<T> where T : new()
    {
        /// <summary>
        /// T must carry [Table]; otherwise this initializer throws and every use of
        /// Db_table&lt;T&gt; fails with TypeInitializationException.
        /// </summary>
        private static string s_table = typeof(T).GetCustomAttribute<TableAttribute>().m_name;
        /// <summary>
        /// Only properties starting with m_ count as columns; this one array sets both the SELECT
        /// list and the reader index, so they stay aligned.
        /// </summary>
        private static PropertyInfo[] s_columns = typeof(T).GetProperties().Where(p => p.Name.StartsWith("m_")).ToArray();
        private Dorvotro_db_context m_context;

        public Db_table(Dorvotro_db_context p_context)
        {
            m_context = p_context;
        }

        public T find_id(int p_id, out string errors)
        {
            // The key is the first [Key] property; with none, First throws
            // InvalidOperationException. For p_id 99 and no such row, errors reads
            // "TCPPrintObjectRealm: 0 rows with `ID` = 99, one expected".
            string key = column_name(s_columns.First(p => p.IsDefined(typeof(KeyAttribute))));
            List<T> rows = select("WHERE " + key + " = @id", p_id, out errors);
            return single(rows, "with " + key + " = " + p_id, ref errors);
        }

        /// <summary>
        /// The one row that the clause selects; none or several is an error.
        /// </summary>
        public T find_single(string p_where_clause, out string errors)
        {
            // The clause is pasted after FROM as written and quoted again in single's message; @id
            // is bound to null here.
            List<T> rows = select(p_where_clause, null, out errors);
            return single(rows, p_where_clause, ref errors);
        }

        public List<T> find_list(string p_where_clause, out string errors)
        {
            // An empty clause returns every row and a clause may be only ORDER BY; an empty list
            // means no match, null means MySQL failed.
            return select(p_where_clause, null, out errors);
        }

        /// <summary>
        /// Creates the table from T's attributes: its columns, key, indexes and foreign keys.
        /// </summary>
        public bool create_table(out string errors)
        {
            var lines = new List<string>();
            foreach (PropertyInfo column in s_columns)
            {
                lines.Add(column_name(column) + " " + column_type(column));
            }
            // A property may carry several [Index] attributes, one per index it joins, so they are
            // flattened to (attribute, property) pairs.
            var index_columns = s_columns.SelectMany(p => p.GetCustomAttributes<IndexAttribute>().Select(a => Tuple.Create(a, p)));
            foreach (var index in index_columns.GroupBy(c => c.Item1.m_name))
            {
                // Column A at order 2 and B at order 1 of one index, with is_unique on either,
                // give UNIQUE INDEX `name` (`B`,`A`).
                lines.Add((index.Any(c => c.Item1.is_unique) ? "UNIQUE " : "") + "INDEX `" + index.Key + "` ("
                    + string.Join(",", index.OrderBy(c => c.Item1.m_order).Select(c => column_name(c.Item2))) + ")");
            }
            foreach (PropertyInfo column in s_columns)
            {
                foreach (ForeignKeyAttribute fk in column.GetCustomAttributes<ForeignKeyAttribute>())
                {
                    lines.Add("CONSTRAINT `" + fk.m_name + "` FOREIGN KEY (" + column_name(column) + ") REFERENCES `" + fk.table + "` (`" + fk.column
                        + "`) ON DELETE " + action_sql(fk.m_on_delete) + " ON UPDATE " + action_sql(fk.m_on_update));
                }
            }
            errors = null;
            try
            {
                // CREATE TABLE fails on an existing table; that error comes back through errors
                // with false.
                using (MySqlConnection connection = m_context.open())
                using (var command = new MySqlCommand("CREATE TABLE `" + s_table + "` (\n" + string.Join(",\n", lines) + ")", connection))
                {
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (MySqlException e)
            {
                errors = s_table + ": " + e.Message + "\n";
                return false;
            }
        }

        private List<T> select(string p_where_clause, object p_id, out string errors)
        {
            errors = null;
            string sql = "SELECT " + string.Join(",", s_columns.Select(column_name)) + " FROM `" + s_table + "` " + p_where_clause;
            try
            {
                using (MySqlConnection connection = m_context.open())
                using (var command = new MySqlCommand(sql, connection))
                {
                    // @id is added on every call; in find_single and find_list its value is null.
                    command.Parameters.AddWithValue("@id", p_id);
                    using (MySqlDataReader reader = command.ExecuteReader())
                    {
                        var rows = new List<T>();
                        while (reader.Read())
                        {
                            var row = new T();
                            for (int i = 0; i < s_columns.Length; i++)
                            {
                                // Property i reads reader column i because the SELECT lists
                                // s_columns in this same order.
                                s_columns[i].SetValue(row, from_db(s_columns[i], reader.GetValue(i)));
                            }
                            rows.Add(row);
                        }
                        return rows;
                    }
                }
            }
            catch (MySqlException e)
            {
                errors = s_table + ": " + e.Message + "\n";
                return null;
            }
        }

        private static T single(List<T> p_rows, string p_what, ref string errors)
        {
            // A null list means select failed: its errors stay as they are and default(T), null
            // for a class, comes back.
            if (p_rows == null)
                return default(T);
            if (p_rows.Count != 1)
            {
                errors = s_table + ": " + p_rows.Count + " rows " + p_what + ", one expected\n";
                return default(T);
            }
            return p_rows[0];
        }

        private static object from_db(PropertyInfo p_column, object p_value)
        {
            // Checked before the NULL test: the ENUM value arrives as the string "1", which
            // Convert.ChangeType cannot turn into bool, and NULL must give false.
            if (p_column.IsDefined(typeof(BoolIsEnumAttribute)))
                return p_value != DBNull.Value;
            // A NULL leaves a value type at its default.
            if (p_value == DBNull.Value)
                return null;
            Type type = Nullable.GetUnderlyingType(p_column.PropertyType) ?? p_column.PropertyType;
            // Enum.ToObject accepts any stored number, defined or not: 3 reads back as (Db_kind)3
            // though Db_kind has no members.
            if (type.IsEnum)
                return Enum.ToObject(type, p_value);
            // A value out of range for the property's type throws OverflowException, which
            // select's catch does not handle.
            return Convert.ChangeType(p_value, type);
        }

        private static string column_name(PropertyInfo p_column)
        {
            // m_ID becomes `ID`.
            return "`" + p_column.Name.Substring(2) + "`";
        }

        private static string column_type(PropertyInfo p_column)
        {
            // The two early returns mean [Required], [DefaultValue] and [Key] have no effect on a
            // BoolIsEnum or Timestamp property.
            if (p_column.IsDefined(typeof(BoolIsEnumAttribute)))
                return "ENUM('1') NULL";
            if (p_column.IsDefined(typeof(TimestampAttribute)))
                return "TIMESTAMP NOT NULL DEFAULT CURRENT_TIMESTAMP";
            Type type = Nullable.GetUnderlyingType(p_column.PropertyType) ?? p_column.PropertyType;
            StringLengthAttribute length = p_column.GetCustomAttribute<StringLengthAttribute>();
            // A string with [StringLength(40)] gives VARCHAR(40), without it TEXT; DateTime gives
            // DATETIME and every other type, enums included, INT.
            string sql = type == typeof(string) ? (length != null ? "VARCHAR(" + length.m_length + ")" : "TEXT")
                : type == typeof(DateTime) ? "DATETIME"
                : "INT";
            // Strings and Nullable types are NULL unless [Required], plain value types NOT NULL:
            // int? gives INT NULL, a [Key] int gives INT NOT NULL AUTO_INCREMENT PRIMARY KEY.
            bool nullable = !p_column.IsDefined(typeof(RequiredAttribute)) && (type == typeof(string) || type != p_column.PropertyType);
            sql += nullable ? " NULL" : " NOT NULL";
            DefaultValueAttribute default_value = p_column.GetCustomAttribute<DefaultValueAttribute>();
            if (default_value != null)
                sql += " DEFAULT " + default_value.m_sql;
            if (p_column.IsDefined(typeof(KeyAttribute)))
                sql += " AUTO_INCREMENT PRIMARY KEY";
            return sql;
        }

        private static string action_sql(Fk_constraint p_action)
        {
            // Drops k_, turns underscores into spaces and upper-cases, so k_cascade gives CASCADE.
            return p_action.ToString().Substring(2).Replace('_', ' ').ToUpperInvariant();
        }
    }
}
