// Stand-in for the Hardcodet.Wpf.TaskbarNotification package, which no registry here serves: the
// members ValnoVio calls, handed on to the H.NotifyIcon.Wpf tray icon.
using H.NotifyIcon.Core;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public enum BalloonIcon
    {
        None,
        Info,
        Warning,
        Error
    }

    public class TaskbarIcon : H.NotifyIcon.TaskbarIcon
    {
        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            ShowNotification(title, message, (NotificationIcon)symbol);
        }
    }
}
