/*
 * Writes log lines to a per-day local file and forwards each message to the server through the log
 * controller. The level helpers format their arguments with string.Format and pass the text to
 * LogIt. LogIt appends a "timestamp | [TAG] | message" line and then awaits the server call. Any
 * exception inside LogIt, including a server Retval that is not OK, ends in a toast instead of
 * reaching the caller.
 */
using TalneRia.Config;
using TalneRia.Helpers;
using TalneRia.Model.Base;
using TalneRia.Utils;
using System;
using System.IO;
using System.Threading.Tasks;

namespace TalneRia
{
    public static class Log
    {
        public static string LOGFILE;
        public enum LogLevel
        {
            /// <summary>
            /// The bracketed tag in each line comes from these descriptions via
            /// Utils.Enum.GetDescription, so Warn prints [WRN].
            /// </summary>
            [EnumDescription("DBG")] Debug = 0,
            [EnumDescription("INF")] Info = 16,
            [EnumDescription("WRN")] Warn = 32,
            [EnumDescription("ERR")] Error = 48,
            [EnumDescription("FTL")] Fatal = 49,
            [EnumDescription("FUP")] Fakup = 64,
        };

        public static async Task Debug(string fmt, params object[] pars)
        {
            // string.Format runs outside LogIt's try, so a format string with braces and no
            // matching arguments throws FormatException to the caller.
            await LogIt(LogLevel.Debug, string.Format(fmt, pars));
        }

        public static async Task Error(string fmt, params object[] pars)
        {
            await LogIt(LogLevel.Error, string.Format(fmt, pars));
        }

        public static async Task Fatal(string fmt, params object[] pars)
        {
            await LogIt(LogLevel.Fatal, string.Format(fmt, pars));
        }

        public static async Task Fakup(string fmt, params object[] pars)
        {
            await LogIt(LogLevel.Fakup, string.Format(fmt, pars));
        }

        public static async Task LogIt(LogLevel ll, string message)
        {
            try
            {
                string data = string.Format("{0} | [{1}] | {2}", Format.TimestampNow(), Utils.Enum.GetDescription(ll), message);
                // The local line is written before the server call, so it is kept even when the
                // server cannot be reached.
                File.AppendAllText(GetFile(), data + Environment.NewLine);

                // log to server
                ComModel retval = await Global.Ctrls.Log.Log(ll, message);
                if (ComModel.IsRetval(retval) && !((Model.Retval)retval).IsOk())
                {
                    throw new Exception("Log to DB failed: " + retval.ToString());
                }
            }
            catch (Exception)
            {
                Ui.ShowToast("Neznama chyba", 5);
            }
        }

        private static string GetFile()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), MainConfig.APPNAME, "Logs");
            Directory.CreateDirectory(dir);

            // Recomputed on every call, so writes after midnight go to the next day's file;
            // LOGFILE holds only the last name used.
            LOGFILE = DateTime.Now.ToString("yyyy-MM-dd") + ".log";

            return Path.Combine(dir, LOGFILE);
        }
    }
}
