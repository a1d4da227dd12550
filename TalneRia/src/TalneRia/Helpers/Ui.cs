/*
 * Routes a result to the user: Fail and Error open a modal error box, and every other type goes to
 * ShowToast with six seconds.
 */
using TalneRia.Model;
using System.Windows;

namespace TalneRia.Helpers
{
    public static class Ui
    {
        public static void ShowMessage(Retval retval)
        {
            ShowMessage((RetvalType)retval.Rettype, retval.Message);
        }

        public static void ShowMessage(RetvalType rt, string msg)
        {
            if (rt == RetvalType.Fail || rt == RetvalType.Error)
            {
                MessageBox.Show(msg, "Chyba", MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            ShowToast(msg, 6);
        }

        public static void ShowToast(string msg, int seconds = 5)
        {
            // Only durations above five seconds show anything, as a plain message box; the default
            // of five shows nothing.
            if (seconds > 5)
            {
                MessageBox.Show(msg);
            }
        }
    }
}
