/*
 * Fetches an application-resource brush by key, returning transparent when the entry is missing or
 * not a SolidColorBrush.
 */
using System.Windows;
using System.Windows.Media;

namespace ValnoVio.Utils
{
    public static class StyleHelper
    {
        public static SolidColorBrush GetSolidColorBrush(string key)
        {
            var resItem = Application.Current.Resources[key] as SolidColorBrush;
            return resItem != null ? resItem : Brushes.Transparent;
        }
    }
}
