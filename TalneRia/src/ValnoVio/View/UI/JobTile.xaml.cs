using System.Windows.Controls;
using System.Windows.Input;
using TalneRia.Models;
using ValnoVio.Utils;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// A job posting on the jobs page. A click opens it for editing.
    /// </summary>
    public partial class JobTile : UserControl
    {
        public JobModel Model;

        public JobTile()
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            WindowHelper.OpenNew<AddJobWindow>(WindowManager.MW).SetupView(Model.Id);
        }
    }
}
