/*
 * Runs a periodic background check on a thread-pool timer, guarded by a flag so a stop takes
 * effect even if a callback is already queued.
 */
using TalneRia.Module.Module.Base;
using TalneRia.Helpers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace TalneRia.Module.Module {
    public class News : DataModule {
        private bool FetchingNews;
        private Timer NewsTimer;

        public News(DataProvider datap, ControlPanel ctrl) : base(datap, ctrl) { }

        /// <summary>
        /// The only work done here is the version check; a toast appears only when CheckNewVersion
        /// reports a newer build (returns 1).
        /// </summary>
        public async Task FetchNews() {
            if (await Datap.VersionModule.CheckNewVersion() > 0) Ui.ShowToast("Nová verze k dispozici!");
        }

        #region Periodically dataframe

        /// <summary>
        /// For example, (30, 0) gives 1,800,000 ms between checks, and the first check runs at once
        /// because the due time is zero.
        /// </summary>
        public void StartFetchingNews(int mins, int secs) {
            int ms = (mins * 60 + secs) * 1000;
            FetchingNews = true;
            NewsTimer = new Timer(async _ => {
                if (FetchingNews)
                    await FetchNews();
            }, null, TimeSpan.Zero, TimeSpan.FromMilliseconds(ms));
        }

        public void StopFetchingNews() {
            // The flag is cleared before Dispose so any callback that still fires skips fetching.
            FetchingNews = false;
            NewsTimer?.Dispose();
        }

        #endregion
    }
}
