/*
 * Hosts the main window: on load it selects the first sidebar entry, and RefreshJobs reruns the
 * sidebar's jobs action. A left-click on the content drags the window unless the click comes from
 * a button, job tile or sidebar element.
 */
using ValnoVio.View.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValnoVio.View
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            WindowManager.MW = this;
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Sidebar.SelectFirst();
        }

        private void Content_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DONT DRAG THE BLOODY WINDOW
            Type t = e.Source.GetType();

            // These are exact type checks, so a subclass of Button does not match and still starts
            // a drag.
            if (t == typeof(Button))
                return;

            if (t == typeof(JobTile))
                return;

            if (t == typeof(SidebarButton))
                return;

            if (t == typeof(MainWindowSideBar))
                return;

            try
            {
                this.DragMove();
            }
            catch (Exception) { }
        }

        public void RefreshJobs()
        {
            this.Sidebar.JobsClick();
        }
    }
}
