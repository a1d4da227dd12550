namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interaction logic for PaymentInfo.xaml
    /// </summary>
    public partial class PaymentInfo
    {
        /// <summary>
        /// Only loads the XAML; the control has no code-behind logic.
        /// </summary>
        public PaymentInfo() => InitializeComponent();
    }
}
