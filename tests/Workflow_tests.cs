/*
 * Builds a small press workflow in the DORVOTRO_DB database before each test and points the
 * exporter's static context at it. One test runs the console entry point and reads the exported
 * XML back with XPath. The other calls the exporter directly and checks its error text and that no
 * file appears.
 */
using System;
using System.IO;
using System.Xml;
using Ctw_maintenance;
using Dorvotro.ColorTunerWeb;
using Xunit;

namespace Tests
{
    public class Workflow_tests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so every test gets its own temporary path and a
        /// fresh constructor run.
        /// </summary>
        private string m_file = Path.Combine(Path.GetTempPath(), "workflow_" + Guid.NewGuid() + ".xml");

        public Workflow_tests()
        {
            Test_db.load_stub("colortunerweb.sql");
            Test_db.exec("INSERT INTO TWorkflowType (ID, Name, WorkflowClass, WorkflowStartNodeID) VALUES (@p0, @p1, @p2, @p3)", 10, "Press", "press", 57);
            // Values bind by position: node 60 is 'Out' with printer 5 and application 7, and node
            // 57, the type's start node, is 'In' with neither.
            Test_db.exec("INSERT INTO TWorkflowNode (ID, WorkflowTypeID, Name, PrinterID, ApplicationID) VALUES (@p0, @p2, 'Out', @p3, @p4), (@p1, @p2, 'In', NULL, NULL)", 60, 57, 10, 5, 7);
            Test_db.exec("INSERT INTO TWorkflowPath (WorkflowNodeID, NextWorkflowNodeID, LoadWorkflowNodeID, PathUsage) VALUES (@p0, @p1, @p1, @p2)", 57, 60, "success");
            Test_db.exec("INSERT INTO TPrinter (ID, Model) VALUES (@p0, @p1)", 5, "Indigo");
            Test_db.exec("INSERT INTO TApplication (ID, ProgFilename) VALUES (@p0, @p1)", 7, "send");
            // ID 31 holds 'last' and 30 holds 'first', and the test expects 'first' at position 1,
            // so arguments follow ID rather than insertion order.
            Test_db.exec("INSERT INTO TApplParameter (ID, ApplicationID, Value) VALUES (@p0, @p2, 'last'), (@p1, @p2, 'first')", 31, 30, 7);
            Test_db.exec("INSERT INTO TJobStatusCmd (WorkflowNodeID, ProgramName, ProgramStep) VALUES (@p0, @p1, @p2)", 60, "notify", 1);
            Test_db.exec("INSERT INTO TParameterName (Name, TParameterType_ID) VALUES (@p0, @p1), (@p2, @p3)", "copies@press::x", 3, "tray@press::y", 4);
            // Type 4 lacks its naming row.
            Test_db.exec("INSERT INTO TParameterType (ID, AttributeType, Value, Description) VALUES (@p0, 1, '2', 'Copies'), (@p0, -2, '1', 'One copy'), (@p0, 2, '1', 'min'), (@p1, -1, 'a', 'A')", 3, 4);
            // The exporter reads through this static context, so it must name the same database
            // before any export runs.
            CTuner.net.DB.g_db_context = new Ctw_db_context(Environment.GetEnvironmentVariable("DORVOTRO_DB"));
        }

        [Fact]
        public void the_start_exports_the_workflow_with_backup_semantics()
        {
            Assert.Equal(0, Program.Main(new[] { "10", m_file, "true", "/hot" }));
            var dom = new XmlDocument();
            dom.Load(m_file);
            File.Delete(m_file);
            // Attribute nodes carry Value, elements fall back to InnerText, and a missing node
            // gives null.
            Func<string, string> text = xpath => dom.SelectSingleNode(xpath)?.Value ?? dom.SelectSingleNode(xpath)?.InnerText;
            // Nodes are renumbered from 1: start node 57 becomes 1 and node 60 becomes 2. The path
            // check therefore expects "1 2 2 " with an empty link attribute.
            Assert.Equal("In", text("//workflownode[@nodeid='1']/name"));
            Assert.Equal("1", text("//workflowstartnodeid"));
            Assert.Equal("Indigo", text("//workflownode[@nodeid='2']/printer/model"));
            XmlElement path = (XmlElement)dom.SelectSingleNode("//workflowpath");
            Assert.Equal("1 2 2 ", path.GetAttribute("fromnodeid") + " " + path.GetAttribute("tonodeid") + " " + path.GetAttribute("loadnodeid") + " " + path.GetAttribute("linknodeid"));
            Assert.Equal("first", text("//arguments/parameter[@position='1']/value"));
            Assert.Equal("last", text("//arguments/parameter[@position='2']/value"));
            Assert.Equal("1", text("//program[@name='notify']/statement/@label"));
            Assert.Equal("integer", text("//parameter[@name='copies']/typeref[@name='Copies']/@basetype"));
            Assert.Null(dom.SelectSingleNode("//parameter[@name='tray']/typeref"));
            Assert.Equal(1, dom.SelectNodes("/ORISDATA/parametertype").Count);
            Assert.Equal("minimum", text("/ORISDATA/parametertype[@name='Copies'][@basetype='integer']/attr[1]/@type"));
            Assert.Equal("One copy", text("/ORISDATA/parametertype/attr[@type='enum-2'][value='1']/description"));
        }

        [Fact]
        public void a_failed_lookup_writes_no_file()
        {
            string errors;
            Assert.False(Queue_exporter.export_workflow(99, true, null, m_file, out errors));
            Assert.StartsWith("no such workflow\n", errors);
            // Removing printer 5 leaves node 60 pointing at a missing row, so exporting workflow
            // 10 must fail and name the table.
            Test_db.exec("DELETE FROM TPrinter WHERE ID = @p0", 5);
            Assert.False(Queue_exporter.export_workflow(10, false, null, m_file, out errors));
            Assert.Contains("TPrinter", errors);
            Assert.False(File.Exists(m_file));
        }
    }
}
