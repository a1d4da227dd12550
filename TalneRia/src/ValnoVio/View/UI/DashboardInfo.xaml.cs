using System.Windows.Controls;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interakční logika pro DashboardInfo.xaml
    /// </summary>
    public partial class DashboardInfo : UserControl
    {
        /// <summary>
        /// Has no logic in code; its content comes entirely from XAML.
        /// </summary>
        public DashboardInfo()
        {
            InitializeComponent();
        }
    }
}
