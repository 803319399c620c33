/*
 * Code-behind for the main page. It binds the page to a MainShellViewModel, centres the map at
 * startup and on each StopSelectedMessage, passes filter keystrokes to the model, handles
 * out-of-browser install and opens the compression window. A converter shows or hides elements by
 * whether a stop has fares, and ProgressContext turns two counts into a percentage for the
 * compression window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BingVis.SilverlightClient.Common;
using GalaSoft.MvvmLight;
using Microsoft.VirtualEarth.MapControl;
using System.Globalization;
using Microsoft.VirtualEarth.MapControl.Design;
using System.Windows.Data;
using BingVis.SilverlightClient.GoogleTransit;

namespace BingVis.SilverlightClient
{
	public class StopNameToHasStopFareConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// A non-string value becomes null here and is still passed to IsFareStop.
			var val = value as string;
			return StopsWithFares.IsFareStop( val ) ? Visibility.Visible : Visibility.Collapsed;
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Converting back always gives an empty string, whatever the visibility.
			return "";
		}

		#endregion
	}

	public partial class MainPage : UserControl
	{
		#region Locals

		private MainShellViewModel model = new MainShellViewModel();
		private MapViewSpecificationConverter cvt = new MapViewSpecificationConverter();

		#endregion

		#region Construction

		public MainPage()
		{
			InitializeComponent();

			DataContext = model;

			// One dialog is created per page and reused by every Compress click, so its
			// registrations and progress object last between runs.
			cfw = new CompressFileWindow( model );

			AppMediator.Instance.Register<StopSelectedMessage>( this, x => OnStopSelected( x.Content ) );
			// The startup view uses zoom level 10, while a selected stop uses 16 through
			// GetMapSpec(ILocation).
			GoToDefaultMap();
		}

		#endregion

		private void GoToDefaultMap()
		{
			Map.View = GetMapSpec( model.StartupLatLong, 10 );
		}

		private void OnStopSelected( ITransitStop stop )
		{
			Map.View = GetMapSpec( stop );
		}

		private MapViewSpecification GetMapSpec( ILocation loc )
		{
			return GetMapSpec( loc, 16 );
		}

		private MapViewSpecification GetMapSpec( ILocation loc, int zoomLevel )
		{
			// The view string is "lat,long,0.0000 zoom 0.0000"; for example, 10 becomes "10.0000"
			// after the 0.0000 format is applied. Numbers always have a decimal point, as the
			// commas separate them.
			return (MapViewSpecification)cvt.ConvertFromString( string.Format( CultureInfo.InvariantCulture, "{0},{1},0.0000 {2:0.0000} 0.0000", loc.Latitude, loc.Longitude, zoomLevel ) );
		}

		private void TextBox_KeyUp( object sender, KeyEventArgs e )
		{
			// Pushes the box text into its binding on every key release, not only when focus is
			// lost, and then sets StopsFilter directly as well.
			txtFilter.GetBindingExpression( TextBox.TextProperty ).UpdateSource();
			model.StopsFilter = txtFilter.Text;

			// The whole KeyEventArgs is passed as the command parameter.
			model.FilterOnEnter.Execute( e );
		}

		private void Install_Click( object sender, RoutedEventArgs e )
		{
			if ( Application.Current.InstallState != InstallState.Installed ) {
				bool installed = false;
				try {
					// Any exception from Install is reported in a message box and goes no further.
					installed = Application.Current.Install();
				}
				catch {
					MessageBox.Show( "Aw snap... There was a problem installing. Sorry." );
				}
			}
			else
				MessageBox.Show( "You appear to have already installed this application." );
		}

		CompressFileWindow cfw;
		private void CompressButton_Click( object sender, RoutedEventArgs e )
		{
			cfw.Show();
		}
	}

	/// <summary>
	/// A pair of change-notifying counts bound by the compression window's progress display.
	/// </summary>
	public class ProgressContext : ViewModelBase
	{
		private int totalItems = 0;
		private int itemsProcessed = 0;

		public int TotalItems
		{
			get { return totalItems; }
			set {
				// Each setter also raises ProgressPercent, because that value is computed from
				// both counts.
				if ( totalItems != value ) {
					totalItems = value;
					OnPropertyChanged( "TotalItems" );
					OnPropertyChanged( "ProgressPercent" );
				}
			}
		}

		public int ItemsProcessed
		{
			get { return itemsProcessed; }
			set {
				if ( itemsProcessed != value ) {
					itemsProcessed = value;
					OnPropertyChanged( "ItemsProcessed" );
					OnPropertyChanged( "ProgressPercent" );
				}
			}
		}

		/// <summary>
		/// For example, 125000 processed of 500000 gives 125000 / 500000 × 100 = 25.
		/// </summary>
		public double ProgressPercent
		{
			// The processed share of the total, in percent; 0 while there is no total.
			get { return TotalItems == 0 ? 0.0 : (double)ItemsProcessed / TotalItems * 100; }
		}
	}

}
