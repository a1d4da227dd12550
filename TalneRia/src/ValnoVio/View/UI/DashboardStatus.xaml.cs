/*
 * Provides a dashboard status tile whose dependency properties push their values into named child
 * elements through static change callbacks. These cover the title text, the info icon's
 * visibility, the icon image, the remaining-days labels and the value text's color. WPF runs the
 * callbacks only when a value changes, so until a property is set the children keep their XAML
 * state.
 */
using ValnoVio.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interakční logika pro DashboardStatus.xaml
    /// </summary>
    public partial class DashboardStatus : UserControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DashboardStatus), new PropertyMetadata(string.Empty, TitlePropertyChanged));

        public static readonly DependencyProperty HasInfoProperty =
        DependencyProperty.Register("HasInfo", typeof(bool), typeof(DashboardStatus), new PropertyMetadata(false, HasInfoChanged));

        /// <summary>
        /// Registered under the name "Icon" with type ImageSource, and no CLR wrapper has that
        /// name; IconPath below is a separate string setter.
        /// </summary>
        public static readonly DependencyProperty IconPathProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(DashboardStatus), new PropertyMetadata(null, IconPropertyChanged));

        public static readonly DependencyProperty HasRemainingProperty =
            DependencyProperty.Register("HasRemaining", typeof(bool), typeof(DashboardStatus), new PropertyMetadata(false, HasRemainingChanged));

        public static readonly DependencyProperty StatusColorProperty =
            DependencyProperty.Register("StatusColor", typeof(Color), typeof(DashboardStatus), new PropertyMetadata(Colors.White, StatusColorChanged));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// This setter is write-only and bypasses the dependency property, loading the image
        /// through ImageHelper straight into ImgIcon; setting Icon afterwards overwrites it.
        /// </summary>
        public string IconPath { set => this.ImgIcon.Source = ImageHelper.SetImageSource(value); }

        public bool HasInfo
        {
            get { return (bool)GetValue(HasInfoProperty); }
            set { SetValue(HasInfoProperty, value); }
        }

        public bool HasRemaining
        {
            get { return (bool)GetValue(HasRemainingProperty); }
            set { SetValue(HasRemainingProperty, value); }
        }

        /// <summary>
        /// Wraps the property registered as "StatusColor" under a different CLR name.
        /// </summary>
        public Color ColorStatus
        {
            get { return (Color)GetValue(StatusColorProperty); }
            set { SetValue(StatusColorProperty, value); }
        }

        public DashboardStatus()
        {
            InitializeComponent();
        }

        private static void TitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DashboardStatus)d).LblTitle.Text = (string)e.NewValue;
        }

        private static void HasInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DashboardStatus us = (DashboardStatus)d;
            bool newval = (bool)e.NewValue;

            // Hidden keeps the info icon's layout space, unlike HasRemaining, which collapses its
            // labels.
            us.ImgInfo.Visibility = newval ? Visibility.Visible : Visibility.Hidden;
        }

        private static void IconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DashboardStatus)d).ImgIcon.Source = (ImageSource)e.NewValue;
        }

        private static void HasRemainingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DashboardStatus us = (DashboardStatus)d;
            bool newval = (bool)e.NewValue;

            // Both remaining labels always switch together, and Collapsed removes their space from
            // the layout.
            us.LblRem.Visibility = newval ? Visibility.Visible : Visibility.Collapsed;
            us.LblDays.Visibility = newval ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// A new SolidColorBrush is built on each change, so setting Colors.Red turns LblTextValue
        /// red; the White default never reaches this callback.
        /// </summary>
        private static void StatusColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DashboardStatus)d).LblTextValue.Foreground = new SolidColorBrush((Color)e.NewValue);
        }
    }
}
