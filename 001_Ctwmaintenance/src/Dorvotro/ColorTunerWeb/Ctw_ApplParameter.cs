/*
 * Row class of table TApplParameter for Db_table, which maps each m_X property to column X; it has
 * no [Key].
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TApplParameter")]
    public class Ctw_ApplParameter
    {
        public int m_ApplicationID { get; set; }
        public int m_Type { get; set; }
        public int m_Options { get; set; }
        public string m_Value { get; set; }
        public string m_ImportedValue { get; set; }
    }
}
