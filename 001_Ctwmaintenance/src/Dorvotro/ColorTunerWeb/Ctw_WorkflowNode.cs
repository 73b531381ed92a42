/*
 * Row class of table TWorkflowNode, read through Db_table with each m_X property as column X and
 * m_ID as the key for find_id.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    [Table("TWorkflowNode")]
    public class Ctw_WorkflowNode
    {
        [Key]
        public int m_ID { get; set; }
        public int m_WorkflowTypeID { get; set; }
        public string m_InternalName { get; set; }
        public string m_Name { get; set; }
        /// <summary>
        /// int?, so a NULL PrinterID reads as null, while a NULL in a plain int column such as
        /// m_Options reads as 0.
        /// </summary>
        public int? m_PrinterID { get; set; }
        public string m_Description { get; set; }
        public int m_Options { get; set; }
        public int m_ReqFileDownloadPriv { get; set; }
        public string m_HotfolderSpec { get; set; }
        public string m_InputFolder { get; set; }
        public string m_TempFolder { get; set; }
        public int m_FileStabilitySeconds { get; set; }
        public string m_FilenameIgnoreRegex { get; set; }
        public string m_FilenameIncludeRegex { get; set; }
        public string m_FilenameExcludeRegex { get; set; }
        public int m_LinkValidateMilliSeconds { get; set; }
        public string m_TaskRequireHost { get; set; }
        public string m_JobTrackingDSN { get; set; }
        public int m_JobPlanCondition { get; set; }
        public int m_JobVersionOption { get; set; }
        /// <summary>
        /// The three application IDs are int? as well, which keeps NULL apart from 0;
        /// m_TimerIntervalSeconds below is a plain int.
        /// </summary>
        public int? m_ApplicationID { get; set; }
        public int? m_TimeIssuedApplicationID { get; set; }
        public int? m_UserIssuedApplicationID { get; set; }
        public int m_TimerIntervalSeconds { get; set; }
        public string m_UserTriggerMenuText { get; set; }
        public int m_MaxTasksTotalCount { get; set; }
    }
}
