using System.Windows;

namespace BingVis.SilverlightClient
{
	/// <summary>
	/// The start the Silverlight host calls: it shows the main page.
	/// </summary>
	public partial class App : Application
	{
		public App()
		{
			Startup += ( sender, e ) => RootVisual = new MainPage();
			InitializeComponent();
		}
	}
}
