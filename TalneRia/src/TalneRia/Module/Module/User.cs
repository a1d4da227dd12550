/*
 * Keeps the logged-in user's record, settings and flags, loading them from server controllers and
 * replacing each cached model with the server's reply after an update. Logging in also restarts
 * the news polling on the shared DataProvider. Settings and flag calls need LoggedUser to be set
 * first.
 */
using TalneRia.Module.Module.Base;
using TalneRia.Helpers;
using TalneRia.Model;
using TalneRia.Model.Base;
using TalneRia.Models;
using System;
using System.Threading.Tasks;

namespace TalneRia.Module.Module {
    public class User : DataModule {
        public UserModel LoggedUser { get; private set; }
        public SettingsModel UserSettings { get; private set; }
        public FlagsModel UserFlags { get; private set; }

        public User(DataProvider datap, ControlPanel ctrl) : base(datap, ctrl) { }

        public async Task FetchUser(UserModel user) {
            // A Retval reply leaves LoggedUser unchanged.
            ComModel res = await Global.Ctrls.User.GetById(user.Id, user.IsCompany);
            if (res.IsRetval()) return;
            LoggedUser = (UserModel)res;
        }

        public void LogIn(UserModel user) {
            LoggedUser = user;
            // Stopping first disposes any earlier timer, so only one 30-minute poll runs after
            // repeated logins.
            Datap.NewsModule.StopFetchingNews();
            Datap.NewsModule.StartFetchingNews(30, 0);
        }

        public void Logoff() {
            LoggedUser = null;
            UserSettings = null;
            UserFlags = null;
        }

        /// <summary>
        /// UserSettings must already be loaded; otherwise the exception is reported through
        /// ErrorHandle rather than thrown to the caller.
        /// </summary>
        public async Task RememberMe(string device) {
            try {
                UserSettings.Basics.PrimaryDevice = device;
                await UpdateSettings(UserSettings);
            } catch (Exception ex) {
                ErrorHandle.Exception(ex, "User", "RememberMe");
            }
        }

        public async Task CheckSettings() {
            // Looks settings up by device, so it works without a logged-in user.
            UserSettings = (await Ctrls.Settings.GetByDevice()).GetAs<SettingsModel>();
        }

        public async Task FetchSettings() {
            try {
                // Cleared first, so UserSettings stays null if the user is logged out, the server
                // returns a Retval, or the request fails.
                UserSettings = null;
                if (LoggedUser == null) return;

                // The position passed to the server is whatever the Gps module holds after
                // GetMyGps completes.
                await Datap.GpsModule.GetMyGps();
                var lat = Datap.GpsModule.Latitude; var lng = Datap.GpsModule.Longitude;
                var res = await Ctrls.Settings.Detail(LoggedUser.Id, lat, lng);
                if (res.IsRetval()) {
                    Ui.ShowMessage(res.GetAs<Retval>());
                    return;
                }

                UserSettings = res.GetAs<SettingsModel>();
            } catch (Exception ex) { throw ex; }
        }

        public async Task UpdateSettings(SettingsModel newdata) {
            try {
                // With nobody logged in this returns without error and keeps the old settings.
                if (LoggedUser == null) return;
                // A Retval reply is converted to an exception and reported through ErrorHandle, so
                // callers never see the failure.
                var res = (await Ctrls.Settings.Update(LoggedUser.Id, newdata)).GetAs<SettingsModel>();
                if (res.IsRetval()) {
                    throw new Exception(res.GetAs<Retval>().ToString());
                }

                UserSettings = res;
            } catch (Exception ex) {
                ErrorHandle.Exception(ex, "User", "UpdateSettings");
            }
        }

        public async Task FetchFlags() {
            // Unlike UpdateSettings, flag calls let exceptions propagate and fail when LoggedUser
            // is null.
            var res = (await Ctrls.Flags.Get(LoggedUser.Id)).GetAs<FlagsModel>();
            if (res.IsRetval()) {
                throw new Exception(res.GetAs<Retval>().ToString());
            }

            UserFlags = res;
        }

        public async Task UpdateFlags() {
            // Sends the cached UserFlags and replaces them with the server's copy.
            var res = (await Ctrls.Flags.Update(LoggedUser.Id, UserFlags)).GetAs<FlagsModel>();
            if (res.IsRetval()) {
                throw new Exception(res.GetAs<Retval>().ToString());
            }

            UserFlags = res;
        }
    }
}
