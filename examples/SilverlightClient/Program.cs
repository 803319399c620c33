using System;
using System.IO;
using System.Threading;
using System.Windows;
using BingVis.SilverlightClient;
using BingVis.SilverlightClient.GoogleTransit;

/// <summary>
/// Does the Silverlight host's part as far as it runs here: on the UI thread it creates the view
/// model that MainPage creates, waits until the packaged stops and fares are in, and prints the
/// stops list as MainPage shows it, with $ before the stops that show fares.
/// </summary>
static class Program
{
	static void Main()
	{
		var packagedStops = File.ReadAllLines( Path.Combine( AppContext.BaseDirectory, "TestFiles", "stops.txt" ) ).Length - 1;
		var shown = new ManualResetEventSlim();
		MainShellViewModel model = null;

		Deployment.Current.Dispatcher.BeginInvoke( () => model = new MainShellViewModel() );
		while ( !shown.Wait( 100 ) ) {
			Deployment.Current.Dispatcher.BeginInvoke( () =>
			{
				if ( shown.IsSet || !model.FaresList.LoadedCompressedFares || model.StopsList.Stops.Count < packagedStops )
					return;

				foreach ( var stop in model.StopsList.Stops )
					Console.WriteLine( ( StopsWithFares.IsFareStop( stop.Stop.Name ) ? "$ " : "  " ) + stop.Stop.Name );
				shown.Set();
			} );
		}
	}
}
