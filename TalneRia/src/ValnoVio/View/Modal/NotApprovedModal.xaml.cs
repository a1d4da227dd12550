/*
 * Code-behind for a modal whose OK button closes it and then gives focus back to WindowManager.MW.
 */
using System.Windows;

namespace ValnoVio.View.Modal
{
    /// <summary>
    /// Interaction logic for NotApprovedModal.xaml
    /// </summary>
    public partial class NotApprovedModal
    {
        public NotApprovedModal()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Both steps run through the application dispatcher.
        /// </summary>
        private void BtnOk_Click(object sender, RoutedEventArgs e) => Application.Current.Dispatcher.Invoke(() =>
        {
            Close();
            WindowManager.MW.Focus();
        });
    }
}
