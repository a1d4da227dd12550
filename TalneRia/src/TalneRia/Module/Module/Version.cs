/*
 * Asks the server for the latest release for this app and platform, compares its version number
 * with the running assembly's build number, and reports the outcome through a toast and an integer
 * code.
 */
using TalneRia.Module.Module.Base;
using TalneRia.Helpers;
using TalneRia.Model.Base;
using TalneRia.Models;
using System;
using System.Threading.Tasks;

namespace TalneRia.Module.Module {
    public class Version : DataModule {
        public VersionModel LatestVersion { get; private set;}

        public Version(DataProvider datap, ControlPanel ctrl) : base(datap, ctrl) { }

        /// <summary>
        /// Returns 1 when newer, 0 when current (with an extra toast only if skip is true), -1 on
        /// any failure; for example, server version 120 against build 118 gives 1.
        /// </summary>
        public async Task<int> CheckNewVersion(bool skip = false) {
            try {
                ComModel res = await Ctrls.Version.Latest(Config.MainConfig.APPID, GetVersionSpecApp(), GetVersionSpecs());
                if (res.IsRetval()) throw ErrorHandle.RetvalException("Version issue", res);

                // LatestVersion is stored before the comparison, so it stays set even when no
                // update is found.
                LatestVersion = res.GetAs<VersionModel>();
                LatestVersion.Init();

                long build = Global.Assembly.Info.Build;
                if (LatestVersion.Version > build) {
                    Ui.ShowToast("Je dostupná nová verze: " + LatestVersion.VersionName, 8);
                    return 1;
                } else {
                    if (skip)
                        Ui.ShowToast("Verze je aktuální");
                    return 0;
                }
            } catch (Exception ex) {
                // A Retval reply is thrown here too, so it also ends as -1, which News.FetchNews
                // treats as no update.
                ErrorHandle.Exception(ex, "Global", "CheckNewVersion");
                return -1;
            }
        }

        /// <summary>
        /// Always reports the Wfp variant, and GetVersionSpecs always reports 0.
        /// </summary>
        VersionModel.VersionSpecApp GetVersionSpecApp() {
            return VersionModel.VersionSpecApp.Wfp;
        }

        public int GetVersionSpecs() {
            return 0;
        }
    }
}
