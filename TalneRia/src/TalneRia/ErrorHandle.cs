/*
 * Central error reporting: each route builds a text report and appends it to the log through Log.
 * The Exception path also shows a fixed message box to the user. PrepareExceptionMessage assembles
 * the report from the exception, the app version and the device and user ids. It then appends
 * every ErrorReport deposited through Global.AddError that no earlier report has printed, and
 * printing one marks it Used. Exc, Fatal and UnimplStateExc all end in Exception, Fakup logs at
 * the Fakup level with no dialog, and LogError shows a maintenance dialog before logging. The
 * async void methods return to their caller before logging finishes.
 */
using TalneRia.Utils;
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace TalneRia
{
    /// <summary>
    /// A diagnostic note kept in Global's list; ToString sets Used, which keeps
    /// PrepareExceptionMessage from printing it again in a later report.
    /// </summary>
    public class ErrorReport
    {
        public DateTime Date;
        public string From;
        public string Message;
        public bool Used;

        public ErrorReport(string from, string message)
        {
            Date = DateTime.Now;
            From = from;
            Message = message;
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // From is not written here; the report line that prints this text uses From as its
            // key.
            sb.AppendLine(Date.ToString("yyyy-MM-dd HH:mm:ss.fff") + Global.NL + "  " + Message);
            Used = true;
            return sb.ToString();
        }
    }

    public static class ErrorHandle
    {
        private static string[] AggregateExceptionTypes = new string[] {
            typeof(TaskCanceledException).FullName,
            typeof(HttpRequestException).FullName,
        };

        // log exception without user message
        public static void Exc(Exception exc,  object cls, string method)
        {
            Exception(exc, cls, method);
        }

        // log critical errors which must be showed to user with message
        public static void Fatal(Exception exc, object cls, string method)
        {
            Exception(exc, cls, method);
        }

        // log unimplemented state
        public static void UnimplStateExc(object obj, string method, object cls)
        {
            // The argument order differs from Exc and Fatal: the state object comes first and the
            // class last. A null obj throws NullReferenceException here.
            Exception(new Exception("Non implemented state: " + obj.ToString()), cls, method);
        }

        // fakup!
        public static async void Fakup(string info, Exception exc = null)
        {
            string msg;
            msg = "EXC: ";
            if (exc != null)
            {
                msg += PrepareExceptionMessage(exc, info);
            }
            else
            {
                msg += info;
            }

            await Log.Fakup(msg);
        }

        // exception handling; method defaults to the caller's name
        public static async void Exception(Exception exc, object source, [CallerMemberName] string method = "")
        {
            // A null source gives an empty name, so info becomes ".method".
            string message = PrepareExceptionMessage(exc, source?.ToString() + "." + method);

            await Log.Fatal("{0}.{1}: {2}", source, method, message);

            ShowError( "Hups, nekde se stala chyba, vyvojarsky tym byl informovan. Usadte se, zaridime, opravime!" );
        }

        /// <summary>
        /// When retval is a Retval, its own text becomes the inner exception's message.
        /// </summary>
        public static Exception RetvalException(string info, Model.Base.ComModel retval)
        {
            if (Model.Base.ComModel.IsRetval(retval))
            {
                return new Exception(info, new Exception(retval.ToString()));
            }
            else
            {
                var inner = new Exception(retval.GetType().ToString() + " is NOT retval");
                var exception = new Exception(info, inner);
                // Reports the misuse at once, with a log entry and a dialog, and still returns the
                // exception for the caller to throw.
                Fatal(inner, "ErrorHandle", "RetvalException");
                return exception;
            }
        }

        public static void ShowError(string error)
        {
            MessageBox.Show(error, "chyba", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static async void LogError(Log.LogLevel ll, string message, ErrorCode errcode = ErrorCode.ERR_NOT_NOERR_DEFLT)
        {
            string msg;
            msg = "Chyba aplikace, nejspíše probíhá údržba... Zkuste to prosím později.";
            if (errcode != ErrorCode.ERR_NOT_NOERR_DEFLT)
            {
                // The code is printed in hex, e.g. a value of 26 gives "0x1A".
                msg += " Errcode: " + Utils.Enum.EnumToString(errcode, true);
            }

            // The message box is modal, so the log write starts only after the user closes it.
            ShowError(msg);

            await Log.LogIt(ll, message);
        }

        private static string PrepareExceptionMessage(Exception exc, string info = "")
        {
            string report;

            report = "Exception, (oftype) " + info + Environment.NewLine;
            report += NewReportLine<string>("Version", Global.Assembly.Info.FullVersion());
            report += NewReportLine<string>("Device", Global.UniqueId);
            report += NewReportLine<string>("User", Global.IsLogged ? Global.MyId() : "n/a");
            report += NewSeparator();
            report += NewReportLine<string>("ExcType", exc.GetType().ToString());
            // HResult is shown as two's-complement hex: the base Exception value -2146233088
            // prints as 80131500.
            report += NewReportLine<string>("HResult", exc.HResult.ToString("X"));
            report += NewReportLine<string>("Source", exc.Source);
            report += NewReportLine<string>("Data", (exc.Data?.Count).ToString() ?? "no data");
            report += NewReportLine<string>("Inner", exc.InnerException?.Message ?? "null");
            report += NewReportLine<string>("Message", exc.Message);
            report += NewReportLine<string>("Stack", Global.NL + exc.StackTrace);

            // This is a snapshot copy, so errors added while the report is being built are not
            // included.
            var errors = Global.GetErrors();
            if (errors.Length > 0)
            {
                // write all errors that were deposited and not used yet
                report += NewSeparator("diagnostics");
                foreach (var error in errors.Where(x => !x.Used))
                {
                    // error.ToString() sets Used, so each deposited error appears in at most one
                    // report.
                    report += NewReportLine<string>(error.From, error.ToString());
                }
            }

            return report;
        }

        /// <summary>
        /// Fixes the key at eight characters so the values line up: "HResult" becomes "HResult "
        /// and gives "-HResult : 80131500", while "diagnostics" would become "diagnost".
        /// </summary>
        private static string NewReportLine<T>(string key, object value)
        {
            if (key.Length > 8)
            {
                key = key.Substring(0, 8);
            }
            else
            {
                key = key.PadRight(8);
            }

            return $"-{key}: {value}{Environment.NewLine}";
        }

        /// <summary>
        /// Without a title only the "=" rule is returned; with a title, the upper-cased title and a
        /// "-" rule follow it.
        /// </summary>
        private static string NewSeparator(string title = "")
        {
            string final;

            final = "================" + Environment.NewLine;
            if (title.Length > 0)
            {
                final += title.ToUpper() + Environment.NewLine;
                final += "------------" + Environment.NewLine;
            }

            return final;
        }
    }

    public class Statistics
    {
        public int RegisteredUsers;
        public int RegisteredUserProfiles;
        public int RegisteredCompanyProfiles;
        public int RegisteredUserProfilesBiased;
        public int RegisteredCompanyProfilesBiased;
    }
}
