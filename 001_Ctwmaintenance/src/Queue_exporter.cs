/*
 * Exports one workflow type from the database as an XML file, building the whole document in
 * memory and saving it only when no step has collected any error text. GetWorkflowDom writes a
 * meta header and then the workflow type, whose nodes, paths, printers, applications and job
 * status commands each come from their own query and become child elements. Node database IDs are
 * replaced by sequence numbers starting at 1. That mapping is filled while nodes are written and
 * is then needed for the start node and for every path's node references. With backup semantics,
 * workflow-scoped job ticket parameters are added too, and the parameter type IDs they reference
 * are gathered in a shared dictionary, which is read at the end to write parametertype elements.
 * Errors are collected in one StringBuilder that every step appends to, instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml;
using Dorvotro;
using Dorvotro.ColorTunerWeb;
using Dorvotro.DB_interface;
using Dorvotro.DDS;

namespace Ctw_maintenance
{
    /// <summary>
    /// All members are static and keep no state between calls; each export creates its own node
    /// mapping and parameter type dictionary.
    /// </summary>
    public class Queue_exporter
    {
        /// <summary>
        /// Returns true and writes p_output_file only when no step appended error text. Otherwise
        /// it returns false, p_error_msg holds every collected message, and no file is written.
        /// Exceptions from Save, such as for an unwritable path, are not caught here and reach the
        /// caller.
        /// </summary>
        public static bool export_workflow(int p_workflow_type_id, bool p_backup_semantics, string p_watched_folder, string p_output_file, out string p_error_msg)
        {
            // Stays null on success, so callers can rely on it only after a false result.
            p_error_msg = null;
            var errorMsg = new StringBuilder();
            XmlDocument dom = GetWorkflowDom(p_workflow_type_id, p_backup_semantics, p_watched_folder, errorMsg);
            // Any error text fails the whole export, even a single missing printer or application,
            // and the mostly built document is discarded.
            if (errorMsg.Length > 0)
            {
                p_error_msg = errorMsg.ToString();
                return false;
            }
            dom.Save(p_output_file);

            return true;
        }

        /// <summary>
        /// Builds the root and its subtree while the root is still detached, then attaches the
        /// declaration and the root. The error builder is passed down, so the caller must check it
        /// before using the returned document.
        /// </summary>
        private static XmlDocument GetWorkflowDom(int p_workflow_type_id, bool p_backup_semantics, string p_watched_folder, StringBuilder errorMsg)
        {
            var doc = new XmlDocument();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            // Elements created by doc can be built up before they are attached, so the root is
            // filled first and added to the document at the end.
            XmlElement rootElem = DorvotroDataXmlNode(doc, "ORISDATA", "version", "1.0");
                XmlNode metaElem = rootElem.AppendChild(DorvotroDataXmlNode(doc, "meta"));
                    metaElem.AppendChild(DorvotroDataXmlNode(doc, "description", null, null, "TALNENIX-DORVOTRO Workflow"));
                    // The time is taken in UTC, and the zone attribute records that it is not
                    // local time.
                    metaElem.AppendChild(DorvotroDataXmlNode(doc, "timestamp", "zone", "GMT", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss")));
                    // When the variable is not set, the hostname element is left out entirely
                    // instead of written empty.
                    string hostname = System.Environment.GetEnvironmentVariable("COMPUTERNAME");
                    if (hostname != null)
                    {
                        metaElem.AppendChild(DorvotroDataXmlNode(doc, "hostname", null, null, hostname));
                    }
                    // A null or empty folder still yields a watchedfolder element, with no text.
                    metaElem.AppendChild(DorvotroDataXmlNode(doc, "watchedfolder", null, null, p_watched_folder));

                // Shared between two steps: DomAppendJobticketParameter adds each referenced
                // type's name row here, and DomAppendJobticketParamTypes later exports exactly
                // those IDs. It is only filled in backup mode.
                var id_to_param_type_dict = new Dictionary<int, Ctw_ParameterType>();
                // Must run before the parameter type export, because the parameter pass inside it
                // is what fills the dictionary.
                DomAppendWorkflowType(rootElem, p_workflow_type_id, doc, p_backup_semantics, id_to_param_type_dict, errorMsg);
                if (p_backup_semantics)
                {
                    // The parametertype elements become siblings that follow workflowtype under
                    // the root, not children of it.
                    DomAppendJobticketParamTypes(rootElem, id_to_param_type_dict, errorMsg, doc);
                }

            // The declaration has to be the document's first child, so it is appended before the
            // root.
            doc.AppendChild(xmldecl);
            doc.AppendChild(rootElem);
            return doc;
        }

        /// <summary>
        /// Each parameter type is stored as several rows sharing one ID. The row with AttributeType
        /// 1 holds the type's name in Description and its base type in Value, and the other rows
        /// are its attributes. Rows are grouped by ID, and one parametertype element is written per
        /// group with one attr child per further row.
        /// </summary>
        private static void DomAppendJobticketParamTypes(XmlElement parentElem, Dictionary<int, Ctw_ParameterType> id_to_param_type_dict, StringBuilder errorMsg, XmlDocument doc)
        {
            if (id_to_param_type_dict.Count <= 0)
                return;

            string errors;
            string param_type_ids = string.Join(",", id_to_param_type_dict.Keys);
            // The IF in ORDER BY keeps positive AttributeTypes as they are and maps others to 1000
            // minus them. For example, 1, 2, 0 and -3 sort as 1, 2, 1000 and 1003, so within an ID
            // the name row comes first and zero or enum rows come last.
            string where_clause = "WHERE ID IN (" + param_type_ids + ") ORDER BY ID,IF(AttributeType>0,AttributeType,1000-AttributeType),Value";
            List<Ctw_ParameterType> ptypes = CTuner.net.DB.g_db_context.ParameterTypes.find_list(where_clause, out errors);
            // No integer's text can equal this starting value, so the first row always starts a
            // new group.
            string current_ID = "undef";
            XmlNode current_type = null;
            foreach (Ctw_ParameterType ptype in ptypes)
            {
                string this_ID = ptype.m_ID.ToString();
                // A new ID must begin with its name row. If the ID has no AttributeType 1 row,
                // current_ID is not advanced, so each of its rows reaches this branch and appends
                // the message, and any such message makes export_workflow return false.
                if (current_ID != this_ID)
                {
                    if (ptype.m_AttributeType != 1)
                    {
                        errorMsg.Append("Parameter Type ID=" + this_ID + " has no name - ignored.");
                    }
                    else
                    {
                        XmlElement node = doc.CreateElement("parametertype");
                        node.SetAttribute("name", ptype.m_Description);
                        node.SetAttribute("basetype", JobTicketParameterHelper.ConvertNumToScalarType(ptype.m_Value));
                        current_ID = this_ID;
                        // current_type keeps the element that the following rows of the same ID
                        // attach their attr children to.
                        current_type = parentElem.AppendChild(node);
                    }
                }
                else
                {
                    if (current_type == null)
                    {
                        errorMsg.Append("no current type for ID=" + current_ID);
                        return;
                    }
                    string attr;
                    // A negative AttributeType marks an enum entry and is written literally with
                    // its sign; for example, -3 becomes "enum-3".
                    if (ptype.m_AttributeType < 0)
                    {
                        attr = "enum" + ptype.m_AttributeType.ToString();
                    }
                    else
                    {
                        attr = JobTicketParameterHelper.ConvertNumToAttrType(ptype.m_AttributeType.ToString());
                    }

                    XmlNode node = current_type.AppendChild(DorvotroDataXmlNode(doc, "attr", "type", attr));
                    // xml:space="preserve" tells XML readers to keep leading, trailing and
                    // repeated whitespace in the value as written.
                    node.AppendChild(DorvotroDataXmlNode(doc, "value", "xml:space", "preserve", ptype.m_Value));
                    node.AppendChild(DorvotroDataXmlNode(doc, "description", "xml:space", "preserve", ptype.m_Description));
                    // Both embedded fields are optional, and their elements are written only when
                    // a value is present.
                    if (ptype.m_EmbeddedScalarType.HasValue)
                    {
                        string scalarType = JobTicketParameterHelper.ConvertNumToScalarType(ptype.m_EmbeddedScalarType.Value.ToString());
                        node.AppendChild(DorvotroDataXmlNode(doc, "embeddedscalartype", null, null, scalarType));
                    }
                    if (!string.IsNullOrEmpty(ptype.m_EmbeddedBrowseInfo))
                    {
                        node.AppendChild(DorvotroDataXmlNode(doc, "embeddedbrowseinfo", "xml:space", "preserve", ptype.m_EmbeddedBrowseInfo));
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the workflow type row and writes its columns, then its nodes, then the start
        /// node, then paths and parameters. That order is required, because the start node and the
        /// paths read the node mapping that the node pass fills. If the ID is unknown, only an
        /// error is appended and no workflowtype element is written.
        /// </summary>
        private static void DomAppendWorkflowType(XmlElement parentElem, int p_workflow_type_id,  XmlDocument doc, bool p_backup_semantics, Dictionary<int, Ctw_ParameterType> id_to_param_type_dict, StringBuilder errorMsg)
        {
            string errors;
            var source_wf_type = CTuner.net.DB.g_db_context.WorkflowTypes.find_id(p_workflow_type_id, out errors);
            if (source_wf_type == null)
            {
                errorMsg.Append("no such workflow\n");
                errorMsg.Append(errors);
                return;
            }

            XmlNode wfTypeElem = parentElem.AppendChild(DorvotroDataXmlNode(doc, "workflowtype"));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "internalname", null, null, source_wf_type.m_InternalName));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "name", null, null, source_wf_type.m_Name));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "description", null, null, source_wf_type.m_Description));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "workflowclass", null, null, source_wf_type.m_WorkflowClass));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "taskrequirehost", null, null, source_wf_type.m_TaskRequireHost));
                // Flag enums go through enum_flags_to_string so that combined flags are written as
                // text and not as a number.
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "options", null, null, Dorvotro_db_context.enum_flags_to_string<Db_workflow_type_options>(source_wf_type.m_Options)));
                // The "null" attribute marks columns that may be empty. DorvotroDataXmlNode writes
                // a null value and an empty string identically, as an element without text.
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "jobtrackingdsn", "null", "true", source_wf_type.m_JobTrackingDSN));
                // The element is kept so that its text can be replaced after the nodes are
                // numbered. Until then it holds the raw database ID, and a null ID gives an empty
                // string and so an element with no text.
                XmlNode startNodeElem = wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "workflowstartnodeid", "null", "true", source_wf_type.m_WorkflowStartNodeID.ToString()));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "delete_success_afterseconds", null, null, source_wf_type.m_Delete_Success_AfterSeconds.ToString()));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "delete_error_afterseconds", "null", "true", source_wf_type.m_Delete_Error_AfterSeconds.ToString()));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "maxtaskstotalcount", null, null, source_wf_type.m_MaxTasksTotalCount.ToString()));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "maxtasksperjobcount", null, null, source_wf_type.m_MaxTasksPerJobCount.ToString()));
                wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "maxserverhog", null, null, source_wf_type.m_MaxServerHog.ToString()));

                XmlNode wfNodesElem = wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "workflownodes"));
                // Maps each node's database ID to its export number, for example 57 to 1 and 80 to
                // 2.
                var mapped_node_id = new Dictionary<int, int>();
                DomAppendWorkflowNodes(wfNodesElem, p_workflow_type_id, source_wf_type.m_WorkflowClass, doc, p_backup_semantics, mapped_node_id, errorMsg);
                // The start node, too, is written by its remapped ID.
                int start_node_id;
                // If the start node is not among this type's nodes, it has no mapping and the raw
                // database ID written above stays in place.
                if (source_wf_type.m_WorkflowStartNodeID != null && mapped_node_id.TryGetValue(source_wf_type.m_WorkflowStartNodeID.Value, out start_node_id))
                    startNodeElem.InnerText = start_node_id.ToString();
                // Paths come after the nodes so that every node reference they contain can be
                // translated.
                DomAppendWorkflowPaths(wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "workflowpaths")), p_workflow_type_id, doc, mapped_node_id, errorMsg);
                if (p_backup_semantics)
                {
                    // The workflow class is used as the scope name that parameter names are
                    // matched against.
                    DomAppendJobticketParameter(wfTypeElem.AppendChild(DorvotroDataXmlNode(doc, "workflowparameters")), source_wf_type.m_WorkflowClass, null, doc, id_to_param_type_dict, errorMsg);
                }
        }

        /// <summary>
        /// Selects the paths leaving any of this type's nodes and writes their node references as
        /// export numbers. The ORDER BY makes the output order stable across runs.
        /// </summary>
        private static void DomAppendWorkflowPaths(XmlNode parentElem, int p_workflow_type_id, XmlDocument doc, Dictionary<int, int> mapped_node_id, StringBuilder errorMsg)
        {
            // A workflow type without nodes has no paths, and an empty IN list is no valid SQL.
            if (mapped_node_id.Count == 0)
                return;
            // The keys are database IDs, since the paths table refers to nodes by those.
            string node_ids_str = String.Join(",", mapped_node_id.Keys);
            string errors;
            string where_clause = "WHERE WorkflowNodeID IN (" + node_ids_str + ") ORDER BY WorkflowNodeID, PathUsage, NextWorkflowNodeID, LoadWorkflowNodeID, LinkWorkflowNodeID";
            List<Ctw_WorkflowPath> paths = CTuner.net.DB.g_db_context.WorkflowPaths.find_list(where_clause, out errors);
            // A null list means the query failed; an empty list just means no paths, and nothing
            // is written.
            if (paths == null)
            {
                errorMsg.Append(errors);
                return;
            }
            foreach (Ctw_WorkflowPath path in paths)
            {
                XmlElement xpath = doc.CreateElement("workflowpath");
                    // With 57 mapped to 1 and 80 to 2, a path stored as 57 to 80 is written as
                    // fromnodeid 1 and tonodeid 2.
                    xpath.SetAttribute("fromnodeid", mapped_node_id[path.m_WorkflowNodeID].ToString());
                    // A next node of 0 is written as "0" without a lookup. Export numbers start at
                    // 1, so 0 cannot be confused with a mapped node.
                    xpath.SetAttribute("tonodeid", path.m_NextWorkflowNodeID == 0 ? "0" : mapped_node_id[path.m_NextWorkflowNodeID].ToString());
                    xpath.SetAttribute("pathusage", path.m_PathUsage);
                    // A missing load or link node is written as an empty attribute, so the
                    // attribute is always present.
                    if (path.m_LoadWorkflowNodeID != null)
                        xpath.SetAttribute("loadnodeid", mapped_node_id[path.m_LoadWorkflowNodeID.Value].ToString());
                    else
                        xpath.SetAttribute("loadnodeid", "");
                    if (path.m_LinkWorkflowNodeID != null)
                        xpath.SetAttribute("linknodeid", mapped_node_id[path.m_LinkWorkflowNodeID.Value].ToString());
                    else
                        xpath.SetAttribute("linknodeid", "");

                XmlNode subNode = parentElem.AppendChild(xpath);
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "filenameregex", null, null, path.m_FileNameRegex));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "fileoutputfolder", null, null, path.m_FileOutputFolder));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "fileoutputname", null, null, path.m_FileOutputName));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "loadbalancefolder", null, null, path.m_LoadBalanceFolder));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "linkoutputfolder", null, null, path.m_LinkOutputFolder));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "options", null, null, Dorvotro_db_context.enum_flags_to_string<Db_workflow_path_options>(path.m_Options)));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "description", null, null, path.m_Description));
            }
        }

        /// <summary>
        /// Reads every node of the workflow type and numbers them 1, 2, 3 in the order the query
        /// returns them. The query has no ORDER BY, so that order is up to the database. Each node
        /// adds its mapping entry, and Dictionary.Add would throw if an ID came twice.
        /// </summary>
        private static void DomAppendWorkflowNodes(XmlNode parentElem, int p_workflow_type_id, string wfScopeName, XmlDocument doc, bool p_backup_semantics, Dictionary<int, int> mapped_node_id, StringBuilder errorMsg)
        {
            string where_clause = "WHERE WorkflowTypeID = " + p_workflow_type_id.ToString();
            string errors;
            List<Ctw_WorkflowNode> nodes = CTuner.net.DB.g_db_context.WorkflowNodes.find_list(where_clause, out errors);
            // Appended even when the list is returned, so any message from a successful query
            // still fails the export, while a null message adds nothing.
            errorMsg.Append(errors);
            if (nodes == null)
                return;

            // Numbering starts at 1, which leaves 0 free for a path that has no next node.
            int new_id = 1;
            foreach (Ctw_WorkflowNode node in nodes)
            {
                mapped_node_id.Add(node.m_ID, new_id);
                // The nodeid attribute carries the export number, and new_id is advanced right
                // after so that the next node gets the next number.
                XmlNode wfNodeElem = parentElem.AppendChild(DorvotroDataXmlNode(doc, "workflownode", "nodeid", new_id.ToString()));
                    new_id++;
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "internalname", null, null, node.m_InternalName));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "name", null, null, node.m_Name));
                    // Writes a printer element for every node, left empty when the node has no
                    // printer. Only a failed lookup leaves it out.
                    DomAppendPrinter(wfNodeElem, node.m_PrinterID, doc, errorMsg);
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "description", null, null, node.m_Description));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "options", null, null, Dorvotro_db_context.enum_flags_to_string<Db_workflow_node_options>(node.m_Options)));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "reqfiledownloadpriv", null, null, node.m_ReqFileDownloadPriv.ToString()));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "hotfolderspec", null, null, node.m_HotfolderSpec));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "inputfolder", null, null, node.m_InputFolder));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "tempfolder", null, null, node.m_TempFolder));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "filestabilityseconds", null, null, node.m_FileStabilitySeconds.ToString()));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "filenameignoreregex", null, null, node.m_FilenameIgnoreRegex));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "filenameincluderegex", null, null, node.m_FilenameIncludeRegex));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "filenameexcluderegex", null, null, node.m_FilenameExcludeRegex));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "linkvalidatemilliseconds", null, null, node.m_LinkValidateMilliSeconds.ToString()));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "taskrequirehost", null, null, node.m_TaskRequireHost));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "jobtrackingdsn", "null", "true", node.m_JobTrackingDSN));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "jobplancondition", null, null, Dorvotro_db_context.enum_to_string<Db_workflow_node_job_plan_condition>(node.m_JobPlanCondition)));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "jobversionoption", null, null, Dorvotro_db_context.enum_to_string<Db_workflow_node_job_version_option>(node.m_JobVersionOption)));
                    // The three application links are optional. Each present one is written with
                    // the same structure under its own tag, and an absent one writes no element.
                    if (node.m_ApplicationID != null)
                        DomAppendApplication(wfNodeElem, node.m_ApplicationID.Value, "application", doc, errorMsg);
                    if (node.m_TimeIssuedApplicationID != null)
                        DomAppendApplication(wfNodeElem, node.m_TimeIssuedApplicationID.Value, "timeissuedapplication", doc, errorMsg);
                    if (node.m_UserIssuedApplicationID != null)
                        DomAppendApplication(wfNodeElem, node.m_UserIssuedApplicationID.Value, "userissuedapplication", doc, errorMsg);
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "timerintervalseconds", null, null, node.m_TimerIntervalSeconds.ToString()));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "usertriggermenutext", null, null, node.m_UserTriggerMenuText));
                    wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "maxtaskstotalcount", null, null, node.m_MaxTasksTotalCount.ToString()));
                    // Job status commands are fetched by the node's database ID, not by its export
                    // number.
                    DomAppendJobStatusCmd(wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "jobstatuscmds")), node.m_ID, doc, errorMsg);
                    if (p_backup_semantics)
                    {
                        // In backup mode every node gets an empty workflowparameters element;
                        // node-level parameters are not filled here.
                        wfNodeElem.AppendChild(DorvotroDataXmlNode(doc, "workflowparameters"));
                    }
            }
        }

        /// <summary>
        /// Finds the parameter names that contain "@" plus the scope name plus "::" and writes one
        /// parameter element for each. Their type references are resolved through, and recorded in,
        /// the shared dictionary.
        /// </summary>
        private static void DomAppendJobticketParameter(XmlNode parentElem, string wfScopeName, string hfScopeName, XmlDocument doc, Dictionary<int, Ctw_ParameterType> id_to_param_type_dict, StringBuilder errorMsg)
        {
            string scope_name = "workflow";
            string errors;
            // Backslashes and single quotes are doubled so they are read as characters of the SQL
            // string literal and do not end it; for example, a'b becomes a''b.
            string scope_literal = (wfScopeName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''");
            // INSTR returns the 1-based position of the match, or 0 when there is none, and a
            // nonzero position counts as true.
            string where_clause = "WHERE INSTR(Name, '@" + scope_literal + "::') ORDER BY Name";
            List<Ctw_ParameterName> names = CTuner.net.DB.g_db_context.ParameterNames.find_list(where_clause, out errors);
            if (names == null)
            {
                errorMsg.Append(errors);
                return;
            }

            foreach (Ctw_ParameterName name in names)
            {
                // The WHERE clause guarantees an '@' in the name, so IndexOf finds it. The
                // exported name is the text before the first '@'; for example, "Width@Proof::"
                // gives "Width".
                int first_at_pos = name.m_Name.IndexOf('@');
                string jt_param_name = name.m_Name.Substring(0, first_at_pos);
                XmlElement newparam = doc.CreateElement("parameter");
                newparam.SetAttribute("name", jt_param_name);
                newparam.SetAttribute("kind", name.m_Kind.ToString());
                newparam.SetAttribute("scope", scope_name);
                XmlNode jtParamElem = parentElem.AppendChild(newparam);

                // A type ID of 0 means the parameter has no type, and no typeref is written.
                if (name.m_TParameterType_ID != 0)
                {
                    Ctw_ParameterType with_description = null;
                    // The dictionary serves as a cache, so each type is queried once, and as the
                    // list of types to export later. Only the type's name row is fetched, and an
                    // ID without one is neither cached nor given a typeref.
                    if (!id_to_param_type_dict.TryGetValue(name.m_TParameterType_ID, out with_description))
                    {
                        where_clause = "WHERE ID = " + name.m_TParameterType_ID.ToString() + " AND AttributeType = 1";
                        with_description = CTuner.net.DB.g_db_context.ParameterTypes.find_single(where_clause, out errors);
                        if (with_description != null)
                        {
                            id_to_param_type_dict[name.m_TParameterType_ID] = with_description;
                        }
                    }

                    if (with_description != null)
                    {
                        string scalarType = JobTicketParameterHelper.ConvertNumToScalarType(with_description.m_Value);
                        // A typeref is written when either the type's name or its base type has
                        // text.
                        if (!string.IsNullOrEmpty(with_description.m_Description) ||
                            !string.IsNullOrEmpty(scalarType))
                        {
                            XmlElement newtype = doc.CreateElement("typeref");
                            newtype.SetAttribute("name", with_description.m_Description);  // this is a reference to another table, ParameterTypes, which may need to be exported/imported as well.
                            newtype.SetAttribute("basetype", scalarType);
                            jtParamElem.AppendChild(newtype);
                        }
                    }
                }
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "options", null, null, name.m_Options.ToString()));
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "defaultvalue", "xml:space", "preserve", name.m_DefaultValue));
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "description", "xml:space", "preserve", name.m_Description));
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "accessmoderead", null, null, name.m_AccessModeRead.ToString()));
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "accessmodewrite", null, null, name.m_AccessModeWrite.ToString()));
                // The invariant culture keeps this number's text the same whatever the machine's
                // regional settings are.
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "orderofpresentation", null, null, name.m_OrderOfPresentation.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "allowmodcondition", null, null, name.m_AllowModCondition));
                jtParamElem.AppendChild(DorvotroDataXmlNode(doc, "helptext", "xml:space", "preserve", name.m_HelpText));
            }
        }

        /// <summary>
        /// Writes one program element per command row, each holding a single statement labeled with
        /// its ProgramStep. Rows that share a ProgramName are not merged; the ORDER BY only places
        /// them next to each other.
        /// </summary>
        private static void DomAppendJobStatusCmd(XmlNode parentElem, int p_wn_node_id, XmlDocument doc, StringBuilder errorMsg)
        {
            string where_clause = "WHERE WorkflowNodeID = " + p_wn_node_id.ToString() + " ORDER BY ProgramName, ProgramStep";
            string errors;
            List<Ctw_JobStatusCmd> cmds = CTuner.net.DB.g_db_context.JobStatusCmds.find_list(where_clause, out errors);
            if (cmds == null)
            {
                errorMsg.Append(errors);
                return;
            }
            foreach (Ctw_JobStatusCmd cmd in cmds)
            {
                // The chained AppendChild returns the statement element, so the fields below go
                // inside the statement and not inside program.
                XmlNode subNode = parentElem.AppendChild(DorvotroDataXmlNode(doc, "program", "name", cmd.m_ProgramName)).AppendChild(DorvotroDataXmlNode(doc, "statement", "label", cmd.m_ProgramStep.ToString()));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "operation", "xml:space", "preserve", Dorvotro_db_context.enum_to_string<Db_job_status_operation>(cmd.m_Operation)));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "options", "xml:space", "preserve", Dorvotro_db_context.enum_flags_to_string<Db_job_status_options>(cmd.m_Options)));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "triggeronobjectkind", "xml:space", "preserve", cmd.m_TriggerOnObjectKind.ToString()));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "applytoobjectkind", "xml:space", "preserve", cmd.m_ApplyToObjectKind.ToString()));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "name", "xml:space", "preserve", cmd.m_Name));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "value", "xml:space", "preserve", cmd.m_Value));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "message", "xml:space", "preserve", cmd.m_Message));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "extrasql", "xml:space", "preserve", cmd.m_ExtraSQL));
                    subNode.AppendChild(DorvotroDataXmlNode(doc, "comment", "xml:space", "preserve", cmd.m_Comment));
            }
        }

        /// <summary>
        /// A node without a printer gets an empty printer element. A printer ID that cannot be
        /// found appends the error and writes no element at all.
        /// </summary>
        private static void DomAppendPrinter(XmlNode parentElem, int? printerId, XmlDocument doc, StringBuilder errorMsg)
        {
            if (printerId == null)
            {
                parentElem.AppendChild(DorvotroDataXmlNode(doc, "printer"));
                return;
            }

            string errors;
            Ctw_Printer printer = CTuner.net.DB.g_db_context.Printers.find_id(printerId.Value, out errors);
            if (printer == null)
            {
                errorMsg.Append(errors);
                return;
            }

            XmlNode printerElem = parentElem.AppendChild(DorvotroDataXmlNode(doc, "printer"));
                printerElem.AppendChild(DorvotroDataXmlNode(doc, "manufacturer", null, null, printer.m_Manufacturer));
                printerElem.AppendChild(DorvotroDataXmlNode(doc, "model", null, null, printer.m_Model));
                printerElem.AppendChild(DorvotroDataXmlNode(doc, "devicekind", null, null, Dorvotro_db_context.enum_to_string<Db_printer_device_kind>(printer.m_DeviceKind)));
                printerElem.AppendChild(DorvotroDataXmlNode(doc, "devicename", null, null, printer.m_DeviceName));
                printerElem.AppendChild(DorvotroDataXmlNode(doc, "displayname", null, null, printer.m_DisplayName));
                printerElem.AppendChild(DorvotroDataXmlNode(doc, "capabilities", null, null, Dorvotro_db_context.enum_flags_to_string<Db_printer_capabilities>(printer.m_Capabilities)));
        }

        /// <summary>
        /// The caller chooses the tag, so the same structure serves the plain, time-issued and
        /// user-issued application. A failed lookup appends the error and writes no element.
        /// </summary>
        private static void DomAppendApplication(XmlNode parentElem, int p_application_id, string applTag, XmlDocument doc, StringBuilder errorMsg)
        {
            string errors;
            Ctw_Application appl = CTuner.net.DB.g_db_context.Applications.find_id(p_application_id, out errors);
            if (appl == null)
            {
                errorMsg.Append(errors);
                return;
            }

            XmlNode applElem = parentElem.AppendChild(DorvotroDataXmlNode(doc, applTag));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "actiontype", null, null, Dorvotro_db_context.enum_to_string<Db_appl_action_type>(appl.m_ActionType)));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "progfilename", null, null, appl.m_ProgFilename));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "successcodes", null, null, appl.m_SuccessCodes));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "failurecodes", null, null, appl.m_FailureCodes));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "warningcodes", null, null, appl.m_WarningCodes));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "filenameexcludecharset", null, null, appl.m_FilenameExcludeCharSet));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "options", null, null, Dorvotro_db_context.enum_flags_to_string<Db_appl_options>(appl.m_Options)));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "priority", null, null, Dorvotro_db_context.enum_to_string<Db_appl_priority>(appl.m_Priority)));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "loadbalancetype", null, null, Dorvotro_db_context.enum_to_string<Db_appl_load_balance_type>(appl.m_LoadBalanceType)));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "loadbalancelimit", null, null, appl.m_LoadBalanceLimit.ToString()));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "loadlimitoption", null, null, Dorvotro_db_context.enum_to_string<Db_appl_load_limit_option>(appl.m_LoadLimitOption)));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "description", null, null, appl.m_Description));
                applElem.AppendChild(DorvotroDataXmlNode(doc, "maxtaskstotalcount", null, null, appl.m_MaxTasksTotalCount.ToString()));
                // The arguments are looked up by the application's database ID.
                DomAppendApplicationParameter(applElem.AppendChild(DorvotroDataXmlNode(doc, "arguments")), p_application_id, doc, errorMsg);
        }

        /// <summary>
        /// Arguments are ordered by their database ID and written with positions 1, 2, 3 in that
        /// order; the IDs themselves are not exported.
        /// </summary>
        private static void DomAppendApplicationParameter(XmlNode parentElem, int p_application_id, XmlDocument doc, StringBuilder errorMsg)
        {
            string where_clause = "WHERE ApplicationID = " + p_application_id.ToString() + " ORDER BY ID";
            string errors;
            List<Ctw_ApplParameter> args = CTuner.net.DB.g_db_context.ApplParameters.find_list(where_clause, out errors);
            if (args == null)
            {
                errorMsg.Append(errors);
                return;
            }
            int position = 1;
            foreach (Ctw_ApplParameter arg in args)
            {
                XmlNode argElem = parentElem.AppendChild(DorvotroDataXmlNode(doc, "parameter", "position", position.ToString()));
                    position++;
                    argElem.AppendChild(DorvotroDataXmlNode(doc, "type", null, null, Dorvotro_db_context.enum_to_string<Db_appl_param_type>(arg.m_Type)));
                    argElem.AppendChild(DorvotroDataXmlNode(doc, "options", null, null, Dorvotro_db_context.enum_flags_to_string<Db_appl_param_option>(arg.m_Options)));
                    argElem.AppendChild(DorvotroDataXmlNode(doc, "value", "xml:space", "preserve", arg.m_Value));
                    argElem.AppendChild(DorvotroDataXmlNode(doc, "importedvalue", "xml:space", "preserve", arg.m_ImportedValue));
            }
        }

        /// <summary>
        /// Creates an element owned by doc but not attached, so callers must append it themselves.
        /// It can set at most one attribute and the element's text.
        /// </summary>
        private static XmlElement DorvotroDataXmlNode(XmlDocument doc, string tag, string attr = null, string value = null, string childval = null)
        {
            var newNode = doc.CreateElement(tag);
            if (attr != null)
            {
                newNode.SetAttribute(attr, value);
            }
            // Only null and "" are skipped, so a value made only of whitespace is still written as
            // text.
            if (!string.IsNullOrEmpty(childval))
            {
                newNode.InnerText = childval;
            }
            return newNode;
        }
    }
}
