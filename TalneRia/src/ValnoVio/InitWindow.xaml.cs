using System.Windows;
using TalneRia;
using ValnoVio.Utils;

namespace ValnoVio.View
{
    /// <summary>
    /// The start: holds the tray icon through which Notification raises its balloons, joins
    /// TalneRia to the server and opens the login window.
    /// </summary>
    public partial class InitWindow : Window
    {
        public InitWindow()
        {
            InitializeComponent();
            Notification.Initpage = this;
            Global.Initpage = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Global.Init();
            WindowHelper.OpenNew<LoginWindow>(this);
        }
    }
}
