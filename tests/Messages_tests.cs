/*
 * Checks the message catalogs: the tray app's language, one current language per thread, and the
 * English fallback; with a null folder each catalog file is looked up in the program's folder.
 */
using System.Globalization;
using System.Threading;
using BraneLor;
using Dorvotro;
using Xunit;

namespace Tests
{
    public class Messages_tests
    {
        [Fact]
        public void the_tray_app_speaks_the_installed_language()
        {
            bool german = CultureInfo.InstalledUICulture.ThreeLetterISOLanguageName == "deu";
            // Message 2 is expected in German only when the machine's installed UI language is
            // German, otherwise in English.
            Assert.Equal(german ? "Die Druckwarteschlange ist leer." : "The print queue is empty.", Messages_TrayApp.get_message(2));
        }

        [Fact]
        public void each_thread_reads_the_language_it_loaded()
        {
            string english = null, german = null, log = null;
            // The sleep lets both threads load before either reads, so a language shared between
            // threads would give one of them the other's text.
            var threads = new[]
            {
                new Thread(() => { Messages.load_msg_dll(null, "eng", ref log); Thread.Sleep(50); english = Messages.get_message(2); }),
                new Thread(() => { Messages.load_msg_dll(null, "deu", ref log); Thread.Sleep(50); german = Messages.get_message(2); })
            };
            foreach (Thread thread in threads)
                thread.Start();
            foreach (Thread thread in threads)
                thread.Join();
            Assert.Equal("The print queue is empty.", english);
            Assert.Equal("Die Druckwarteschlange ist leer.", german);
            Assert.Null(log);
        }

        [Fact]
        public void a_language_without_messages_falls_back_to_english()
        {
            string log = null;
            Messages.load_msg_dll(null, "ivl", ref log);
            Assert.Contains("'ivl'", log);
            Assert.Contains("English", log);
            Assert.Equal("BraneLor is running.", Messages.get_message(1));
        }
    }
}
