/*
 * Row class of table TWorkflowType for Db_table, keyed by m_ID for find_id; m_WorkflowStartNodeID
 * is int?.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TWorkflowType")]
    public class Ctw_WorkflowType
    {
        [Key]
        public int m_ID { get; set; }
        public string m_InternalName { get; set; }
        public string m_Name { get; set; }
        public string m_Description { get; set; }
        public string m_WorkflowClass { get; set; }
        public string m_TaskRequireHost { get; set; }
        public int m_Options { get; set; }
        public string m_JobTrackingDSN { get; set; }
        public int? m_WorkflowStartNodeID { get; set; }
        /// <summary>
        /// Only the error delay is int?, so a NULL success delay reads as 0 and a NULL error delay
        /// as null.
        /// </summary>
        public int m_Delete_Success_AfterSeconds { get; set; }
        public int? m_Delete_Error_AfterSeconds { get; set; }
        public int m_MaxTasksTotalCount { get; set; }
        public int m_MaxTasksPerJobCount { get; set; }
        public int m_MaxServerHog { get; set; }
    }
}
