/*
 * Holds process-wide state and entry points. Init builds the ControlPanel of named controllers,
 * initialises the assembly info, then creates the DataProvider, which tests the server connection
 * in its constructor, and finally sets up world data. Most user helpers go straight through
 * Datap.UserData.LoggedUser, so they need a successful Init and a logged-in user; only IsLogged
 * tolerates a null Datap. Global also keeps the in-memory list of ErrorReport entries that
 * exception reports print, and one shared Random.
 */
using TalneRia.Controller;
using TalneRia.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace TalneRia
{
    /// <summary>
    /// Each controller is created with its own name string; the whole set is handed to DataProvider
    /// and its modules.
    /// </summary>
    public class ControlPanel
    {
        public LogController Log;
        public UserController User;
        public TokenController Token;
        public AdController Ad;
        public NotificationController Notif;
        public DealController Deal;
        public SettingsController Settings;
        public FlagsController Flags;
        public ChangeController Change;
        public JobController Jobs;
        public SubscriptionController Subs;
        public VersionController Version;
        public PromoController Promo;

        public ControlPanel()
        {
            Log = new LogController("log");
            User = new UserController("user");
            Token = new TokenController("token");
            Ad = new AdController("ad");
            Notif = new NotificationController("notification");
            Deal = new DealController("deal");
            Settings = new SettingsController("settings");
            Flags = new FlagsController("flags");
            Change = new ChangeController("change");
            Jobs = new JobController("jobs");
            Subs = new SubscriptionController("subs");
            Version = new VersionController("version");
            Promo = new PromoController("promo");
        }
    }

    public static class Global
    {
        public static readonly string NL = Environment.NewLine;

        public static Config.Assembly Assembly = new Config.Assembly();
        public static Module.DataProvider Datap;
        public static ControlPanel Ctrls;

        /// <summary>
        /// Uses a null-conditional on Datap, so this is false rather than throwing when Init failed
        /// before Datap was set.
        /// </summary>
        public static bool IsLogged { get { return Datap?.UserData.LoggedUser != null; } }
        /// <summary>
        /// Throws NullReferenceException when no user is logged in; check IsLogged first.
        /// </summary>
        public static bool IsCompany { get { return Datap.UserData.LoggedUser.IsCompany; } }
        /// <summary>
        /// Ids are compared as strings, so 42 matches only "42" and not "042".
        /// </summary>
        public static bool IsMyId(int id) { return Datap.UserData.LoggedUser.Id == id.ToString(); }
        public static bool IsMyId(string id) { return Datap.UserData.LoggedUser.Id == id; }

        public static string MyId()
        {
            return Datap.UserData.LoggedUser.Id;
        }

        public static UserModel User { get { return Datap.UserData.LoggedUser; } }
        public static SettingsModel Settings { get { return Datap.UserData.UserSettings; } }
        public static FlagsModel Flags { get { return Datap.UserData.UserFlags; } }

        public static Window Initpage;

        public static void Logoff()
        {
            Datap.UserData.Logoff();
        }

        public static void Login(UserModel user)
        {
            Datap.UserData.LogIn(user);
        }

        public static Task FetchUser()
        {
            return Datap.UserData.FetchUser(Datap.UserData.LoggedUser);
        }

        // diagnostics last error helper
        public static ErrorReport LastError()
        {
            // Null when no error has been deposited.
            return Errors.LastOrDefault();
        }


        public static string LastLocalNt = "";
        /// <summary>
        /// Printed as the Device line of exception reports.
        /// </summary>
        public static string UniqueId = "";

        // do not call as operational functionality
        // testing only
        // really, TEST
        public static async Task<string> LogTest()
        {
            return await Ctrls.Log.Test();
        }


        #region diagnostics
        public static void AddError(string from, string msg)
        {
            // The list is not trimmed here; entries stay after being printed and are only marked
            // Used.
            Errors.Add(new ErrorReport(from, msg));
        }

        public static ErrorReport[] GetErrors()
        {
            return Errors.ToArray();
        }

        private static List<ErrorReport> Errors = new List<ErrorReport>();
        #endregion

        #region random utils
        private static System.Random rnd = new System.Random();
        /// <summary>
        /// Returns 0 to max-1; a max of 0 returns 0, and a negative max throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static int RandomInt(int max)
        {
            return rnd.Next(0, max);
        }

        public static T RandomFrom<T>(List<T> a)
        {
            // An empty list throws ArgumentOutOfRangeException, because Next(0, 0) returns 0 and
            // a[0] does not exist.
            return a[rnd.Next(0, a.Count)];
        }
        #endregion

        #region init
        public static bool Init()
        {
            try
            {
                // Order matters: DataProvider takes the controllers, so Ctrls must exist before
                // Datap.
                Ctrls = new ControlPanel();
                Assembly.Init();
                Datap = new Module.DataProvider(Ctrls);

                Data.World.Init();

            }
            catch (Exception e)
            {
                // A failure here, such as DataProvider's "Connection error", is only logged and
                // shown to the user. Init still returns true, and Datap may stay null.
                ErrorHandle.Fatal(e, "Global", "Init");
            }

            return true;
        }

        #endregion
    }
}
