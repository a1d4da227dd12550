using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValnoVio.Utils
{
    public static class ImageHelper
    {
        public static ImageSource? SetImageSource(string path)
        {
            try
            {
                // The path is taken as relative to the Resources folder of the ValnoVio assembly.
                return new BitmapImage(new System.Uri(string.Format("pack://application:,,,/ValnoVio;component/Resources/{0}", path)));
            }
            catch (System.Exception ex)
            {
                // On failure the user sees a message box and the caller receives null.
                System.Windows.MessageBox.Show("Error loading image: " + ex.Message);
                return null;
            }
        }
    }
}
