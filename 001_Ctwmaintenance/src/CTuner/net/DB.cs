namespace CTuner.net
{
    public class DB
    {
        /// <summary>
        /// The ColorTunerWeb database that the program's start opens.
        /// </summary>
        public static Dorvotro.ColorTunerWeb.Ctw_db_context g_db_context;
    }
}
