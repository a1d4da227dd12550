using System.Collections.Generic;
using System.Windows.Controls;
using ValnoVio.View.UI;

namespace ValnoVio.View
{
    /// <summary>
    /// The open windows and the main window's parts, which each registers as it is created.
    /// </summary>
    public static class WindowManager
    {
        public static LoginWindow LW;
        public static MainWindow MW;
        public static MainWindowTitleBar Tbar;

        /// <summary>
        /// The main window's pages, keyed by the titles of their sidebar buttons.
        /// </summary>
        public static Dictionary<string, UserControl> MWcontent = new Dictionary<string, UserControl>();
        public static UserControl CurrentContent;
    }
}
