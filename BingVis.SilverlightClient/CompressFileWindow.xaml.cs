/*
 * A dialog that starts fare-file compression through the view model and follows it through
 * mediator messages. Pressing OK resets the progress, disables the buttons and runs the compress
 * command. A started message then sets the total, progress messages set the processed count, and
 * the completed message enables the buttons again, hides the progress and closes the dialog with a
 * true result.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace BingVis.SilverlightClient
{
	public partial class CompressFileWindow : ChildWindow
	{
		private MainShellViewModel _model;
		/// <summary>
		/// Bound to ProgressHolder on its own, apart from the window's DataContext, which is the
		/// view model.
		/// </summary>
		private ProgressContext _progress = new ProgressContext();

		public CompressFileWindow( MainShellViewModel model )
		{
			InitializeComponent();
			_model = model;
			DataContext = _model;

			ProgressHolder.DataContext = _progress;

			AppMediator.Instance.Register<CompressionCompletedEvent>( this, x => OnCompressionCompleted(x.Content) );
		    // Started and progress messages only update the ProgressContext, and its change
		    // notifications drive the bound progress display.
		    AppMediator.Instance.Register<CompressionStartedEvent>(this, x => _progress.TotalItems = x.Content);
			AppMediator.Instance.Register<CompressionProgressEvent>(this, x => _progress.ItemsProcessed = x.Content);
		}

		private void CancelButton_Click( object sender, RoutedEventArgs e )
		{
			DialogResult = false;
			Close();
		}

		private void OKButton_Click( object sender, RoutedEventArgs e )
		{
			_model.ShowCompressedFareFileSaver.Execute( null );
			
			//fix "bug" with progress bar staying at max value between runs.
			_progress.ItemsProcessed = 0;
			// Any non-zero total with zero processed gives a ProgressPercent of 0 until
			// CompressionStartedEvent replaces this total.
			_progress.TotalItems = 500000;

			if ( _model.SelectedCompressFile != null && _model.SelectedFareFile != null ) {
				// The buttons stay disabled until OnCompressionCompleted, or a failure to start,
				// enables them again.
				ToggleButtons(false);

				try {
					ProgressHolder.Visibility = Visibility.Visible;

					// Only exceptions thrown while Execute runs reach the catch below.
					_model.CompressFareFile.Execute( new MainShellViewModel.CompressCommandArgs()
					{
						CompressFile = _model.SelectedCompressFile,
						FareFile = _model.SelectedFareFile
					} );
				}
				catch {
					MessageBox.Show( "Aw snap, there was a problem compressing the file. Sorry" );
					ToggleButtons(true);
				}
			}
			else
				MessageBox.Show( "Please make sure to select a fare file and a place to save the compressed file." );
		}

		/// <summary>
		/// Enables or disables Cancel, OK and the file-select button together.
		/// </summary>
		private void ToggleButtons(bool enabled)
		{
			btnCancel.IsEnabled = enabled;
			btnOK.IsEnabled = enabled;
			btnSelect.IsEnabled = enabled;
		}

		/// <summary>
		/// Handles the completed message; the stream it carries is not used here. Resetting
		/// ItemsProcessed leaves the bar empty when the dialog is shown again.
		/// </summary>
		private void OnCompressionCompleted( Stream s )
		{

			MessageBox.Show( "Compression Completed" );
			ToggleButtons( true );

			_progress.ItemsProcessed = 0;
			ProgressHolder.Visibility = Visibility.Collapsed;

			DialogResult = true;
			Close();
		}
	}

}
