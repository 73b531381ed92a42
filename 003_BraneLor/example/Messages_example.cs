using System;
using BraneLor;

namespace Messages_example
{
    /// <summary>
    /// Prints the tray app's messages of the numbers given, in the installed UI language.
    /// </summary>
    public class Program
    {
        public static void Main(string[] p_args)
        {
            foreach (string number in p_args)
            {
                Console.WriteLine(number + ": " + Messages_TrayApp.get_message(int.Parse(number)));
            }
        }
    }
}
