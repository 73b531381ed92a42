/*
 * Row class of table TJobStatusCmd, read through Db_table with each m_X property as column X.
 * Without a [Key] property it cannot be looked up with find_id, so its rows come from find_list or
 * find_single.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TJobStatusCmd")]
    public class Ctw_JobStatusCmd
    {
        public int m_WorkflowNodeID { get; set; }
        public string m_ProgramName { get; set; }
        public int m_ProgramStep { get; set; }
        public int m_Operation { get; set; }
        public int m_Options { get; set; }
        public int m_TriggerOnObjectKind { get; set; }
        public int m_ApplyToObjectKind { get; set; }
        public string m_Name { get; set; }
        public string m_Value { get; set; }
        public string m_Message { get; set; }
        public string m_ExtraSQL { get; set; }
        public string m_Comment { get; set; }
    }
}
