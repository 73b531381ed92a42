using System;
using Dorvotro.ColorTunerWeb;

namespace Ctw_maintenance
{
    public class Program
    {
        /// <summary>
        /// Ctw_maintenance WORKFLOW_TYPE_ID OUTPUT_FILE [BACKUP_SEMANTICS [WATCHED_FOLDER]]: exports
        /// the workflow type from the database of the setting DORVOTRO_DB; BACKUP_SEMANTICS is
        /// true or false.
        /// </summary>
        public static int Main(string[] p_args)
        {
            if (p_args.Length < 2)
            {
                Console.Error.WriteLine("usage: Ctw_maintenance WORKFLOW_TYPE_ID OUTPUT_FILE [BACKUP_SEMANTICS [WATCHED_FOLDER]]");
                return 2;
            }
            CTuner.net.DB.g_db_context = new Ctw_db_context(Environment.GetEnvironmentVariable("DORVOTRO_DB"));
            bool backup_semantics = p_args.Length > 2 && bool.Parse(p_args[2]);
            string errors;
            if (!Queue_exporter.export_workflow(int.Parse(p_args[0]), backup_semantics, p_args.Length > 3 ? p_args[3] : null, p_args[1], out errors))
            {
                Console.Error.Write(errors);
                return 1;
            }
            Console.WriteLine("written: " + p_args[1]);
            return 0;
        }
    }
}
