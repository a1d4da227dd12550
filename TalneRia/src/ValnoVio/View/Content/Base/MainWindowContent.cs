/*
 * Holds the title of a main-window content page, set at construction.
 */
namespace ValnoVio.View.Content.Base
{
    public class MainWindowContent
    {
        public string ContentTitle;

        public MainWindowContent(string title)
        {
            ContentTitle = title;
        }
    }
}
