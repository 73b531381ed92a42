using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dorvotro
{
    /// <summary>
    /// Message catalogs, one a language: the file msg_LANGUAGE.txt (LANGUAGE the three-letter ISO
    /// name), one message a line as NUMBER=TEXT. Each thread reads the language it loaded last.
    /// </summary>
    public class Messages
    {
        private static ConcurrentDictionary<string, Dictionary<int, string>> s_catalogs = new ConcurrentDictionary<string, Dictionary<int, string>>();

        public Messages()
        {
        }

        /// <summary>
        /// Loads the catalog of p_language from p_folder (null: the program's folder) unless it is
        /// loaded already, and makes it the calling thread's language. Without a catalog for it,
        /// English is loaded instead and p_log says so.
        /// </summary>
        public static void load_msg_dll(string p_folder, string p_language, ref string p_log)
        {
            string folder = p_folder ?? AppContext.BaseDirectory;
            if (!File.Exists(catalog_file(folder, p_language)))
            {
                p_log = "No messages in language '" + p_language + "' in " + folder + ", English loaded instead.";
                p_language = "eng";
            }
            s_catalogs.GetOrAdd(p_language, language => File.ReadLines(catalog_file(folder, language))
                .Select(line => line.Split('=', 2)).ToDictionary(fields => int.Parse(fields[0]), fields => fields[1]));
            Thread_current_language.s_pThreadLocal.Value.m_current_language = p_language;
        }

        /// <summary>
        /// Message p_msgnum in the calling thread's language; null where the catalog lacks it.
        /// </summary>
        public static string get_message(int p_msgnum)
        {
            return s_catalogs[Thread_current_language.s_pThreadLocal.Value.m_current_language].GetValueOrDefault(p_msgnum);
        }

        private static string catalog_file(string p_folder, string p_language)
        {
            return Path.Combine(p_folder, "msg_" + p_language + ".txt");
        }
    }
}
