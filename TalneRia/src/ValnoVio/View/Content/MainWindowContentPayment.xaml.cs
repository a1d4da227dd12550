/*
 * Shows the payment page: it sets the toolbar title on construction and, on each Loaded event,
 * titles the variable-symbol item with a symbol generated from the current user's id.
 */
using TalneRia;
using ValnoVio.Utils;
using ValnoVio.View.Content.Base;
using ValnoVio.View.Modal;
using System.Windows;
using System.Windows.Controls;

namespace ValnoVio.View.Content
{
    /// <summary>
    /// Interaction logic for MainWindowContentPayment.xaml
    /// </summary>
    public partial class MainWindowContentPayment : UserControl
    {
        public MainWindowContent MainWindowContent;

        public MainWindowContentPayment(string title)
        {
            InitializeComponent();
            MainWindowContent = new(title);

            WindowManager.Tbar.LblTitle.Text = title;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            UiPayIdVsCompany.Title = "Variabilní symbol: " + Generator.GenerateCompanyVS(Global.MyId());
        }
    }
}
