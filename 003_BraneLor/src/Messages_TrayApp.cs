/*
 * Returns message text by number after calling load_msg_dll with the installed UI culture's
 * three-letter language name, then deferring to Dorvotro.Messages.
 */
namespace BraneLor
{
    public class Messages_TrayApp: Dorvotro.Messages
    {
        /// <summary>
        /// Captured once when the type initializes and shared by every get_message call.
        /// </summary>
        private static System.Globalization.CultureInfo m_ci = System.Globalization.CultureInfo.InstalledUICulture;

        public Messages_TrayApp()
            : base()
        {
        }

        public static string get_message(int p_msgnum)
        {
            string logMsg = null;
            load_msg_dll(null, m_ci.ThreeLetterISOLanguageName, ref logMsg);
            return Dorvotro.Messages.get_message(p_msgnum);
        }


    }
}
