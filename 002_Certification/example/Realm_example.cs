/*
 * Walks the DB interface end to end: raw SQL drops the table, create_table builds it from the row
 * class's attributes, raw parameterized SQL inserts two rows, and find_list reads them back. Each
 * using block opens and closes its own connection through context.open.
 */
using System;
using Dorvotro.Certification;
using Dorvotro.DB_interface;
using MySqlConnector;

namespace Realm_example
{
    /// <summary>
    /// Creates TCPPrintObjectRealm anew in the database of the setting DORVOTRO_DB, adds a global
    /// and a group realm, and prints the realms read back through the DB interface.
    /// </summary>
    public class Program
    {
        public static int Main()
        {
            var context = new Dorvotro_db_context(Environment.GetEnvironmentVariable("DORVOTRO_DB"));
            var realms = new Db_table<NDLG_CPPrintObjectRealm>(context);
            string errors;
            using (MySqlConnection connection = context.open())
            {
                // create_table fails on an existing table, so it is dropped first.
                new MySqlCommand("DROP TABLE IF EXISTS TCPPrintObjectRealm", connection).ExecuteNonQuery();
            }
            if (!realms.create_table(out errors))
            {
                Console.Error.WriteLine(errors);
                return 1;
            }
            using (MySqlConnection connection = context.open())
            {
                var insert = new MySqlCommand("INSERT INTO TCPPrintObjectRealm (Name, Kind, ProofSupplierName, IsGlobal, UserGroupID) VALUES (@name, @kind, @supplier, @global, @group)", connection);
                insert.Parameters.AddWithValue("@name", "Coated proof");
                insert.Parameters.AddWithValue("@kind", 1);
                insert.Parameters.AddWithValue("@supplier", "Proofing Ltd");
                // IsGlobal is stored as ENUM('1'): "1" marks the global row, NULL the group row.
                insert.Parameters.AddWithValue("@global", "1");
                insert.Parameters.AddWithValue("@group", null);
                insert.ExecuteNonQuery();
                // The same command runs again with new values, so the second row is the realm of
                // group 7.
                insert.Parameters["@global"].Value = null;
                insert.Parameters["@group"].Value = 7;
                insert.ExecuteNonQuery();
            }
            foreach (NDLG_CPPrintObjectRealm realm in realms.find_list("ORDER BY ID", out errors))
            {
                // ORDER BY ID keeps insertion order, so the global row prints first and the group
                // 7 row second.
                Console.WriteLine(realm.m_ID + " " + realm.m_Name + " kind " + (int)realm.m_Kind + " supplier " + realm.m_ProofSupplierName
                    + (realm.m_IsGlobal ? " global" : " group " + realm.m_UserGroupID) + ", created " + realm.m_CreateTime);
            }
            return 0;
        }
    }
}
