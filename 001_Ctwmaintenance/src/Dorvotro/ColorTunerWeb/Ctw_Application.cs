/*
 * Row class of table TApplication, read through Db_table with each m_X property as column X and
 * m_ID as the key for find_id. Every other column is a plain int or string, so a NULL int reads as
 * 0.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TApplication")]
    public class Ctw_Application
    {
        [Key]
        public int m_ID { get; set; }
        public int m_ActionType { get; set; }
        public string m_ProgFilename { get; set; }
        public string m_SuccessCodes { get; set; }
        public string m_FailureCodes { get; set; }
        public string m_WarningCodes { get; set; }
        public string m_FilenameExcludeCharSet { get; set; }
        public int m_Options { get; set; }
        public int m_Priority { get; set; }
        public int m_LoadBalanceType { get; set; }
        public int m_LoadBalanceLimit { get; set; }
        public int m_LoadLimitOption { get; set; }
        public string m_Description { get; set; }
        public int m_MaxTasksTotalCount { get; set; }
    }
}
