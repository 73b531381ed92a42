/*
 * Binds the ColorTunerWeb row classes to one connection string. Each property hands out a Db_table
 * for one of the nine tables, all sharing this context and its open method, which gives each query
 * its own connection.
 */
namespace Dorvotro.ColorTunerWeb
{
    using Dorvotro.DB_interface;

    /// <summary>
    /// The ColorTunerWeb database of the host product.
    /// </summary>
    public class Ctw_db_context : Dorvotro_db_context
    {
        public Ctw_db_context(string p_connection_string)
            : base(p_connection_string)
        {
        }

        /// <summary>
        /// Each get builds a new Db_table that holds only this context, while table name and
        /// columns are cached per row type, so re-reading the property costs little.
        /// </summary>
        public Db_table<Ctw_WorkflowType> WorkflowTypes { get { return new Db_table<Ctw_WorkflowType>(this); } }
        public Db_table<Ctw_WorkflowNode> WorkflowNodes { get { return new Db_table<Ctw_WorkflowNode>(this); } }
        public Db_table<Ctw_WorkflowPath> WorkflowPaths { get { return new Db_table<Ctw_WorkflowPath>(this); } }
        public Db_table<Ctw_ParameterType> ParameterTypes { get { return new Db_table<Ctw_ParameterType>(this); } }
        public Db_table<Ctw_ParameterName> ParameterNames { get { return new Db_table<Ctw_ParameterName>(this); } }
        public Db_table<Ctw_JobStatusCmd> JobStatusCmds { get { return new Db_table<Ctw_JobStatusCmd>(this); } }
        public Db_table<Ctw_Printer> Printers { get { return new Db_table<Ctw_Printer>(this); } }
        public Db_table<Ctw_Application> Applications { get { return new Db_table<Ctw_Application>(this); } }
        public Db_table<Ctw_ApplParameter> ApplParameters { get { return new Db_table<Ctw_ApplParameter>(this); } }
    }
}
