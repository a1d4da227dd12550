using System.Windows.Controls;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// The main window's title bar, which shows the title of the page on view.
    /// </summary>
    public partial class MainWindowTitleBar : UserControl
    {
        public string Title
        {
            get => LblTitle.Text;
            set => LblTitle.Text = value;
        }

        public MainWindowTitleBar()
        {
            InitializeComponent();
            WindowManager.Tbar = this;
        }
    }
}
