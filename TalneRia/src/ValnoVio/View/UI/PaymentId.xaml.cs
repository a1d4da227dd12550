/*
 * Displays a payment entry made of a title, optional text and an icon, pushing each dependency
 * property change straight into the named XAML elements LblTitle, LblText and ImgIcon. Setting
 * non-empty Text reveals LblText and moves the title to the top of a single grid column.
 */
using System.Windows;
using System.Windows.Media;
using ValnoVio.Utils;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interaction logic for PaymentId.xaml
    /// </summary>
    public partial class PaymentId
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(PaymentId), new PropertyMetadata(string.Empty, TitlePropertyChanged));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(PaymentId), new PropertyMetadata(string.Empty, TextPropertyChanged));

        /// <summary>
        /// Registered under the name Icon with type ImageSource; the string IconPath setter below
        /// skips this property and sets ImgIcon through ImageHelper instead.
        /// </summary>
        public static readonly DependencyProperty IconPathProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(PaymentId),
                new PropertyMetadata(null, IconPropertyChanged));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string IconPath
        {
            set => ImgIcon.Source = ImageHelper.SetImageSource(value);
        }

        public PaymentId() => InitializeComponent();

        private static void TitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((PaymentId) d).LblTitle.Text = (string) e.NewValue;

        private static void TextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = (PaymentId) d;
            uc.LblText.Text = (string) e.NewValue;
            // Null or empty text stops here; the reveal is one-way, as later clearing Text neither
            // hides LblText nor restores the title's alignment or span.
            if(string.IsNullOrEmpty(uc.LblText.Text)) return;
            
            uc.LblText.Visibility = Visibility.Visible;
            uc.LblTitle.VerticalAlignment = VerticalAlignment.Top;
            System.Windows.Controls.Grid.SetColumnSpan(uc.LblTitle, 1);
        }

        private static void IconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((PaymentId) d).ImgIcon.Source = (ImageSource) e.NewValue;
    }
}
