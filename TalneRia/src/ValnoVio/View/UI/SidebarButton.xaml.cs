/*
 * Sidebar entry that draws hover and active highlights and, on left-button release, raises Clicked
 * and then swaps the matching content into WindowManager.MW's Content panel. Title is both the
 * label text and the key looked up in WindowManager.MWcontent, so a button whose title has no
 * entry only fires Clicked. IsActivate drives RectActive and RectActiveBlade, while hover briefly
 * shows the blade and RectHover. Click runs the same path from code.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ValnoVio.Utils;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interaction logic for SidebarButton.xaml
    /// </summary>
    public partial class SidebarButton
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(SidebarButton), new PropertyMetadata(string.Empty, TitlePropertyChanged));

        public static readonly DependencyProperty IconPathProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(SidebarButton),
                new PropertyMetadata(null, IconPropertyChanged));

        public static readonly DependencyProperty IsActivateProperty =
            DependencyProperty.Register("IsActivate", typeof(bool), typeof(SidebarButton),
                new PropertyMetadata(false, IsActivateChanged));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string IconPath
        {
            set => ImgIcon.Source = ImageHelper.SetImageSource(value);
        }

        public bool IsActivate
        {
            get => (bool)GetValue(IsActivateProperty);
            set => SetValue(IsActivateProperty, value);
        }

        /// <summary>
        /// Receives the original sender, or whatever object is passed to Click.
        /// </summary>
        public event Action<object> Clicked;

        public SidebarButton()
        {
            InitializeComponent();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            RectActiveBlade.Visibility = Visibility.Visible;
            RectHover.Visibility = Visibility.Visible;
        }
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // An active button keeps its blade after the pointer leaves, since IsActivateChanged
            // made it visible.
            if (IsActivate == false)
                RectActiveBlade.Visibility = Visibility.Hidden;

            RectHover.Visibility = Visibility.Hidden;
        }
        
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clicked?.Invoke(sender);

            // Clicked has already fired by this point, whether or not content exists for this
            // title.
            if(!WindowManager.MWcontent.ContainsKey(Title)) return;
            
            var content = WindowManager.MWcontent[Title];
                    
            WindowManager.Tbar.Title = Title;
            // Clearing first also detaches the previous content, so re-adding the same element on
            // a repeat click does not break WPF's one-parent rule.
            WindowManager.MW.Content.Children.Clear();
            WindowManager.MW.Content.Children.Add(content);

            WindowManager.CurrentContent = content;
        }

        public void Click(object clicker)
        {
            // Passes null event args; the handler never reads them.
            UserControl_MouseLeftButtonUp(clicker, null);
        }

        private static void TitlePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SidebarButton) d).LblName.Text = (string) e.NewValue;

        private static void IconPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
            ((SidebarButton) d).ImgIcon.Source = (ImageSource) e.NewValue;

        private static void IsActivateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uc = (SidebarButton) d;

            uc.RectActive.Visibility = (bool) e.NewValue ? Visibility.Visible : Visibility.Hidden;
            // The blade follows RectActive, overriding whatever state hover left it in.
            uc.RectActiveBlade.Visibility = uc.RectActive.Visibility;
        }
    }
}
