/*
 * Row class of table TParameterName for Db_table. No property carries [Key], so rows are read with
 * find_list or find_single.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TParameterName")]
    public class Ctw_ParameterName
    {
        public string m_Name { get; set; }
        public int m_Kind { get; set; }
        public int m_TParameterType_ID { get; set; }
        public int m_Options { get; set; }
        public string m_DefaultValue { get; set; }
        public string m_Description { get; set; }
        public int m_AccessModeRead { get; set; }
        public int m_AccessModeWrite { get; set; }
        /// <summary>
        /// Convert.ChangeType turns the numeric value the reader gives into double here.
        /// </summary>
        public double m_OrderOfPresentation { get; set; }
        public string m_AllowModCondition { get; set; }
        public string m_HelpText { get; set; }
    }
}
