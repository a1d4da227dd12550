using System.Windows;
using System.Windows.Controls;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// A titled field of the login form: a text box, or a password box with IsPassword.
    /// </summary>
    public partial class LoginInput : UserControl
    {
        public string Title
        {
            set => LblTitle.Text = value;
        }

        public bool IsPassword
        {
            set
            {
                TboxInput.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
                TboxPass.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public string InputText => TboxInput.Text;

        public LoginInput()
        {
            InitializeComponent();
        }

        public void SetInputText(string text)
        {
            TboxInput.Text = text;
        }
    }
}
