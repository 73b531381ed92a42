/*
 * Row class of table TWorkflowPath for Db_table; it has no [Key], so rows come from find_list or
 * find_single.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TWorkflowPath")]
    public class Ctw_WorkflowPath
    {
        public int m_WorkflowNodeID { get; set; }
        public int m_NextWorkflowNodeID { get; set; }
        public string m_PathUsage { get; set; }
        /// <summary>
        /// Only these two node IDs are int?: a NULL here reads as null, whereas a NULL
        /// m_NextWorkflowNodeID reads as 0.
        /// </summary>
        public int? m_LoadWorkflowNodeID { get; set; }
        public int? m_LinkWorkflowNodeID { get; set; }
        public string m_FileNameRegex { get; set; }
        public string m_FileOutputFolder { get; set; }
        public string m_FileOutputName { get; set; }
        public string m_LoadBalanceFolder { get; set; }
        public string m_LinkOutputFolder { get; set; }
        public int m_Options { get; set; }
        public string m_Description { get; set; }
    }
}
