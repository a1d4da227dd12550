/*
 * Shows tray balloon notifications through the notification icon of the window held in Initpage.
 * Warning and error variants add fixed titles and icons.
 */
using Hardcodet.Wpf.TaskbarNotification;
using ValnoVio.View;

namespace ValnoVio.Utils
{
    public static class Notification
    {
        /// <summary>
        /// Must be assigned before any Show call, because every call goes through it.
        /// </summary>
        public static InitWindow Initpage;

        public static void ShowToast(string title, string message)
        {
            ShowToast(title, message, BalloonIcon.Info);
        }

        public static void ShowWarning(string msg)
        {
            ShowToast("Upozornění", msg, BalloonIcon.Warning);
        }

        public static void ShowError(string msg)
        {
            ShowToast("Chyba", msg, BalloonIcon.Error);
        }

        private static void ShowToast(string title, string message, BalloonIcon icon)
        {
            Initpage.NotificationIcon.ShowBalloonTip(title, message, icon);
        }
    }
}
