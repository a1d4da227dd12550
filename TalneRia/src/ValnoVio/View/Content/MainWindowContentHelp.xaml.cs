/*
 * Help page of the main window: on construction it loads its XAML, keeps its title and writes that
 * title into the shared title bar label.
 */
using TalneRia;
using ValnoVio.View.Content.Base;
using System.Windows.Controls;

namespace ValnoVio.View.Content
{
    public partial class MainWindowContentHelp : UserControl
    {
        public MainWindowContent MainWindowContent;

        public MainWindowContentHelp(string title)
        {
            InitializeComponent();
            MainWindowContent = new MainWindowContent(title);
            WindowManager.Tbar.LblTitle.Text = title;
        }
    }
}
