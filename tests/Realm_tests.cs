/*
 * Tests Db_table against a realm table rebuilt before each test, as xUnit constructs the class
 * anew per test: host tables come from a stub file, dealers 1 and 2 and user 5 exist for realm
 * rows to refer to, and create_table must succeed.
 */
using System.Collections.Generic;
using Dorvotro.Certification;
using Dorvotro.DB_interface;
using MySqlConnector;
using Xunit;

namespace Tests
{
    public class Realm_tests
    {
        private Db_table<NDLG_CPPrintObjectRealm> m_realms = new Db_table<NDLG_CPPrintObjectRealm>(Test_db.s_context);

        public Realm_tests()
        {
            Test_db.exec("DROP TABLE IF EXISTS TCPPrintObjectRealm, TDealer, TUser");
            Test_db.load_stub("host_tables.sql");
            Test_db.exec("INSERT INTO TDealer (ID) VALUES (1), (2)");
            Test_db.exec("INSERT INTO TUser (ID) VALUES (5)");
            string errors;
            Assert.True(m_realms.create_table(out errors), errors);
        }

        private static void insert(string p_global, int? p_dealer, int? p_user = null, int p_kind = 2)
        {
            Test_db.exec("INSERT INTO TCPPrintObjectRealm (Name, Kind, ProofSupplierName, IsGlobal, DealerID, UserID) VALUES ('Gloss', @p0, 'Acme', @p1, @p2, @p3)",
                p_kind, p_global, p_dealer, p_user);
        }

        [Fact]
        public void realms_are_read_back_from_the_created_table()
        {
            insert("1", null, null, 3);
            insert(null, 2, 5);
            string errors;
            List<NDLG_CPPrintObjectRealm> realms = m_realms.find_list("ORDER BY ID", out errors);
            Assert.Null(errors);
            Assert.Equal(2, realms.Count);
            Assert.True(realms[0].m_IsGlobal);
            // Db_kind declares no members, yet the stored 3 reads back as (Db_kind)3.
            Assert.Equal((Db_kind)3, realms[0].m_Kind);
            Assert.Null(realms[0].m_DealerID);
            Assert.Equal("Acme", realms[0].m_ProofSupplierName);
            NDLG_CPPrintObjectRealm realm = m_realms.find_id(realms[1].m_ID, out errors);
            Assert.False(realm.m_IsGlobal);
            Assert.Equal(2, realm.m_DealerID);
            Assert.Equal(5, realm.m_UserID);
            // UserGroupID was never inserted, so its NULL reads as null.
            Assert.Null(realm.m_UserGroupID);
        }

        [Fact]
        public void scoped_names_are_unique_within_their_scope_only()
        {
            insert(null, 1);
            insert(null, 2);
            // A second 'Gloss' for dealer 1 collides while dealer 2's did not, and a second global
            // row collides too.
            Assert.Throws<MySqlException>(() => insert(null, 1));
            insert("1", null);
            Assert.Throws<MySqlException>(() => insert("1", null));
        }

        [Fact]
        public void deleting_a_dealer_deletes_its_realms()
        {
            insert(null, 1);
            insert(null, 2);
            // The cascade removes dealer 1's realm and leaves only dealer 2's.
            Test_db.exec("DELETE FROM TDealer WHERE ID = 1");
            string errors;
            NDLG_CPPrintObjectRealm realm = Assert.Single(m_realms.find_list("", out errors));
            Assert.Equal(2, realm.m_DealerID);
        }

        [Fact]
        public void failed_lookups_give_null_and_say_why()
        {
            string errors;
            // With no row 99, single's message names the key column `ID`.
            Assert.Null(m_realms.find_id(99, out errors));
            Assert.Contains("ID", errors);
            // The server rejects the column; select catches the error, returns null and passes the
            // message on.
            Assert.Null(m_realms.find_list("WHERE NoSuchColumn = 1", out errors));
            Assert.Contains("NoSuchColumn", errors);
        }
    }
}
