using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ValnoVio.View.Content;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// The main window's sidebar: a button for each page, which it creates once and registers
    /// under the button's title.
    /// </summary>
    public partial class MainWindowSideBar : UserControl
    {
        public MainWindowSideBar()
        {
            InitializeComponent();

            WindowManager.MWcontent = new Dictionary<string, UserControl>()
            {
                { BtnDashboard.Title, new MainWindowContentDashboard(BtnDashboard.Title) },
                { BtnJobs.Title, new MainWindowContentJobs(BtnJobs.Title) },
                { BtnPayment.Title, new MainWindowContentPayment(BtnPayment.Title) },
                { BtnAbout.Title, new MainWindowContentAbout(BtnAbout.Title) },
                { BtnHelp.Title, new MainWindowContentHelp(BtnHelp.Title) },
            };

            foreach (var button in Buttons.Children.OfType<SidebarButton>())
            {
                button.Clicked += Activate;
            }
        }

        /// <summary>
        /// Only the clicked button shows as active.
        /// </summary>
        private void Activate(object clicked)
        {
            foreach (var button in Buttons.Children.OfType<SidebarButton>())
            {
                button.IsActivate = button == clicked;
            }
        }

        public void SelectFirst()
        {
            BtnDashboard.Click(BtnDashboard);
        }

        public void JobsClick()
        {
            // WPF skips Loaded when the same page is removed and added back, so a new page loads the list.
            WindowManager.MWcontent[BtnJobs.Title] = new MainWindowContentJobs(BtnJobs.Title);
            BtnJobs.Click(BtnJobs);
        }
    }
}
