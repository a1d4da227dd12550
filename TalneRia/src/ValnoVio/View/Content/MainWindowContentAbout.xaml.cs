using ValnoVio.View.Content.Base;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ValnoVio.View.Content
{
	/// <summary>
	/// MainWindowContentAbout
	/// </summary>
	public partial class MainWindowContentAbout : UserControl
	{
		public MainWindowContent MainWindowContent;

		/// <summary>
		/// MainWindowContentAbout class
		/// </summary>
		/// <param name="title"></param>
		public MainWindowContentAbout(string title)
		{
			InitializeComponent();
	        MainWindowContent = new MainWindowContent(title);
			// The same title feeds the content and the title bar.
			WindowManager.Tbar.LblTitle.Text = title;
		}

	    /// <summary>
	    /// Open the hyperlink target in the default application
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    private void LblMe_Click(object sender, RoutedEventArgs e)
	    {
	        // On .NET Framework ProcessStartInfo uses the shell by default, so the URL opens in
	        // the default browser. Only a Hyperlink raises this handler.
	        Process.Start(new ProcessStartInfo((sender as Hyperlink).NavigateUri.ToString()));
	    }
	}
}
