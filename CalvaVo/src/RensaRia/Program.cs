/*
 * Console entry point of the updater: prints a banner, parses the command line and requires
 * version, url and appname arguments. When a try argument is present, it only checks whether the
 * text at url differs from the given version and prints the fetched version. Otherwise it runs the
 * full download, extract, close, copy and restart sequence through Updater.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using CalvaVo.Utils;

namespace RensaRia
{
    class Program
    {
        /// <summary>
        /// Both fields are read from the entry assembly's metadata when the class is first used.
        /// </summary>
        private static string version = Assembly.GetEntryAssembly().GetName().Version.ToString();
        private static string author = FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).CompanyName;

        private static Arguments Args;
        private static Updater Updater;

        private static void PrintLogo()
        {
            var logo = "\r\n" +
                "             _   _  ___    _   _____________  ___ _____ _____ \r\n" +
                "            | | | |/ _ \\  | | | | ___ \\  _  \\/ _ \\_   _|  ___|\r\n" +
                "            | | | / /_\\ \\ | | | | |_/ / | | / /_\\ \\| | | |__  \r\n" +
                "            | | | |  _  | | | | |  __/| | | |  _  || | |  __| \r\n" +
                "            \\ \\_/ / | | | | |_| | |   | |/ /| | | || | | |___ \r\n" +
                "             \\___/\\_| |_/  \\___/\\_|   |___/ \\_| |_/\\_/ \\____/ \r\n" +
                "                                                                           \r\n" +
                "            ";
            Console.ForegroundColor = ConsoleColor.DarkRed;
            Console.WriteLine(logo);
            Console.ResetColor();
        }

        private static void PrintInfo()
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine("/ / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / ");
            Console.WriteLine(" v" + version + ") " + "by " + author + " - www.lanleto.example  ");
            Console.WriteLine("/ / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / / \r\n");
            Console.ResetColor();
        }

        static void Main(string[] args)
        {
            PrintLogo();
            PrintInfo();

            Updater = new Updater();

            Args = new Arguments(args);
            // Echoes the parsed arguments one per line; flags with no value are shown alone.
            Args.PrintArgs();

            // check if launched with valid parameters
            if (Args.CheckNeededArguments(new string[] { "version", "url", "appname" }))
            {
                // Only the presence of a try key matters: a bare flag is stored with an empty
                // value, which is not null.
                if (Args.GetValue("try") != null)
                {
                    // IsNewer downloads the text at url into Updater.LatestVersion and compares it
                    // to the given version by string inequality, so version 1.2 against a fetched
                    // 1.3 prints !!!1.3.
                    if (Updater.IsNewer(Args.GetValue("url"),Args.GetValue("version")))
                    {
                        Console.WriteLine("!!!"+ Updater.LatestVersion);
                    }
                }
                else
                {
                    // The version argument is required but not used on this path; Update fetches
                    // the latest version from url itself.
                    Updater.Update(Args.GetValue("appname"), Args.GetValue("url"));
                }
            }
                // Runs whether or not the arguments were valid; when any are missing,
                // CheckNeededArguments has already printed each one.
                Console.WriteLine("");


            

        }
    }
}
