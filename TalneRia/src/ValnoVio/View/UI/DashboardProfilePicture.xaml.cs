/*
 * Shows the user's profile picture and lets a click replace it. A click opens a file dialog,
 * previews the chosen image at once and then runs the upload inside a wait modal. The upload shows
 * the call's message as a toast. LoadImage shows a bundled default image when the user has no
 * photo, and otherwise downloads the photo and shows it. LastPath carries the chosen file from the
 * click handler to the upload task.
 */
using Microsoft.Win32;
using TalneRia;
using ValnoVio.Utils;
using ValnoVio.View.Modal;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ValnoVio.View.UI
{
    /// <summary>
    /// Interakční logika pro DashboardProfilePicture.xaml
    /// </summary>
    public partial class DashboardProfilePicture
    {
        WaitModal WaitModal;

        /// <summary>
        /// Cleared on every click, so a cancelled dialog leaves it empty.
        /// </summary>
        string LastPath = string.Empty;

        BitmapImage DefaultImage;
        BitmapImage Image;
        public DashboardProfilePicture()
        {
            InitializeComponent();

            // Relative pack URI to a bundled resource, shown whenever the user has no photo.
            DefaultImage = new BitmapImage(new Uri("/ValnoVio;component/Resources/512b.png", UriKind.Relative));
        }

        private void ImageControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void ImageControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        private async void ImageControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();

            dialog.Filter = "Image files (*.jpg, *.png, *.gif)|*.jpg;*.png;*.gif|All files (*.*)|*.*";

            LastPath = string.Empty;

            if (dialog.ShowDialog() == true)
            {
                string imagePath = dialog.FileName;

                // The preview is set before the upload runs, so it stays visible even if the
                // upload fails.
                ImageControl.Source = new BitmapImage(new Uri(imagePath));
                LastPath = imagePath;

                WaitModal = new WaitModal();
                // UploadProfileImage reads LastPath, which is assigned just above.
                WaitModal.NewTask(UploadProfileImage, "Náhrávám obrázek");
                // An async void handler must catch its own exceptions, e.g. a failed upload.
                try
                {
                    await WaitModal.Start(WindowManager.MW);
                }
                catch (Exception ex)
                {
                    ErrorHandle.Exception(ex, this, nameof(ImageControl_MouseLeftButtonDown));
                }
            }
        }

        public async Task LoadImage()
        {
            try
            {
                // A null or empty photo name skips the download entirely.
                if (string.IsNullOrEmpty(Global.User.Photo))
                {
                    ImageControl.Source = DefaultImage;
                    return;
                }

                string filePath = await Global.Datap.DownloadImage(Global.User.Photo);

                Image = new BitmapImage(new Uri(filePath));
                ImageControl.Source = Image;
            }
            catch (Exception ex)
            {
                // Errors are reported, not rethrown, so the control keeps its current source.
                ErrorHandle.Exception(ex, this, nameof(LoadImage));
            }

        }

        private async Task UploadProfileImage()
        {
            // Sends the file at LastPath for the current user's id.
            Notification.ShowToast("Nahrávání obrázku", (await Global.Ctrls.User.UserImage(LastPath, Global.MyId())).Message);
        }
    }
}
