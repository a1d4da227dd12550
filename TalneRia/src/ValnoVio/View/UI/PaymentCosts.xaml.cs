namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interaction logic for PaymentCosts.xaml
    /// </summary>
    public partial class PaymentCosts
    {
        
        /// <summary>
        /// Only loads the XAML; the control has no code-behind logic.
        /// </summary>
        public PaymentCosts()
        {
            InitializeComponent();
        }
    }
}
