namespace ValnoVio.View.Modal
{
    /// <summary>
    /// Interaction logic for NotificationModal.xaml
    /// </summary>
    public partial class NotificationModal
    {
        /// <summary>
        /// Only loads the XAML; the control has no code-behind logic.
        /// </summary>
        public NotificationModal()
        {
            InitializeComponent();
        }
    }
}
