using System.Windows.Controls;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interakční logika pro DashboardProfile.xaml
    /// </summary>
    public partial class DashboardProfile : UserControl
    {
        /// <summary>
        /// Has no logic in code; its content comes entirely from XAML.
        /// </summary>
        public DashboardProfile()
        {
            InitializeComponent();
        }
    }
}
