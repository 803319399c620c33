/*
 * Main screen view model: holds the map position, the stops and fares child view models, and the
 * commands bound to menus and keys. On construction it starts a BackgroundWorker that parses the
 * packaged data files. When the worker completes, the stops file and the compressed fares file
 * found in the results are fed through LoadStopFile and LoadCompressedFareFile. Selecting a stop,
 * via a messenger message, recentres the map and shows that stop's fares once compressed fares are
 * loaded. Fare compression reports progress and completion back through the same messenger, then
 * disposes the files chosen through the file dialogs.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using BingVis.SilverlightClient.Common;
using BingVis.SilverlightClient.GoogleTransit;
using System.Windows.Threading;
using System.IO;
using System.Windows.Controls;
using System.Windows;

namespace BingVis.SilverlightClient
{
	public class MainShellViewModel : ViewModelBase
	{
		/// <summary>
		/// Shown verbatim by the ShowBasicHelp command; ABOUT_TEXT is shown by ShowAbout.
		/// </summary>
		private static string BASIC_HELP = @"
MBTA Transit Stops are shown in the left hand side of 
the screen.  
- Stops with $ indicate stops that show fares
- Some stops are duplicated because of inconsistencies 
  of the GTFS File (e.g. Inbound, Outbound stops).
- Select a stop by clicking on it's name.

Filter stops using the filter box above the stops list.
- Prepend or append your filter with $ to show only 
  stops with fare data 
    - ( e.g. '$ back' to show stops matching 'back' with 
        fares. )
- Use 'red', 'green', 'orange' or 'blue' for specific routes 
    - ('blue' for all blue line stops)

Fares are shown throughout the day in the 
bottom of the screen for a selected stop.
- Fares are grouped into 15 minute increments.

Fares for 8-12-2009 Fare Gate file are loaded by default
- Use the File menu to load other FareGate files. 
    (Only Compressed FareGate files are supported currently)
- Use the Compress a file command to compress a file
  and save it to your hard drive for later use.

For more information, or to report a bug, visit http://farevis.example
  
";

		private static string ABOUT_TEXT = @"
This application was developed by Sam Rivers (http://samrivers.example).

This application and it's source code is Licensed under the Microsoft Public License (Ms-PL).

It uses code from the MVVM Light Toolkit V2 and the 
Silverlight Virtual Earth CTP Control.

For more information, or to report a bug, visit http://farevis.example.
";
		private string stopsFilter;
		/// <summary>
		/// Shared messenger: stop selections arrive through it, and compression progress and
		/// completion events are sent out through it.
		/// </summary>
		private Messenger mediator = AppMediator.Instance;
		/// <summary>
		/// Runs PackLoader.ParseFiles off the UI thread; it is started only once, from the
		/// constructor.
		/// </summary>
		private BackgroundWorker PackageWorker;

		private bool show3DBuildings;
		private string testFilesDirectory = "";

		public MainShellViewModel()
		{
			// The start and current locations begin at the same point. OnStopSelected later
			// replaces CurrLatLong, passing 10 as the third argument instead of 1000.
			StartupLatLong = new LocationBase(42.3625, -71.0843, 1000);
			CurrLatLong = new LocationBase(42.3625, -71.0843, 1000);
			ViewAngle = 55;

			StopsList = new StopsListViewModel();
			FaresList = new FareListViewModel();
			// Lets a stop chosen before the compressed fares finished loading have its fares shown
			// once they arrive.
			FaresList.CompressedFareFileFinishedLoading += new CompressedFareFileFinishedLoadingEvent(OnFaresListCompressedFareFileFinishedLoading);

			LoadingVis = System.Windows.Visibility.Collapsed;
			
			// Load Data
			LoadStopFile = new DelegateCommand<IGTFSFile>(OnLoadStopFile, false);
			
			// The file commands wrap the chosen file and pass it on. Fare and compress files are
			// only stored in properties, while a chosen compressed fare file goes straight into
			// LoadCompressedFareFile.
			ShowFareFileSelector = new DelegateCommand<object>(x => SelectFile("Select Fare File...", y => SelectedFareFile = y));
			ShowCompressedFareFileSaver = new DelegateCommand<object>(
				x => SaveFile("Select Compress File...", (IGTFSFile y) => SelectedCompressFile = y));
			ShowCompressedFareFileSelector = new DelegateCommand<object>(
				x => SelectFile("Select Compressed Fare File...", y => LoadCompressedFareFile.Execute(y)));
			ShowCompressFileSelector = new DelegateCommand<object>(OnShowCompressFareFile);
			LoadFareFile = new DelegateCommand<IGTFSFile>(OnLoadFareFile, false);
			LoadCompressedFareFile = new DelegateCommand<IGTFSFile>(OnLoadCompressedFareFile, false);
			CompressFareFile = new DelegateCommand<CompressCommandArgs>(OnCompressFareFile, false);

			FilterOnEnter = new DelegateCommand<KeyEventArgs>(OnFilterStopsOnEnter, false);
			// Sets the property to the negation of the command argument, so the binding must pass
			// the current state.
			ToggleShow3DBuildings = new DelegateCommand<bool>(x => Show3DBuildings = !x);

			ShowBasicHelp = new DelegateCommand<object>(x => MessageBox.Show(BASIC_HELP, "Basic Help", MessageBoxButton.OK));
			ShowAbout = new DelegateCommand<object>(x => MessageBox.Show(ABOUT_TEXT, "About MBTA Fare Visualization", MessageBoxButton.OK));

			// Every StopSelectedMessage recentres the map and may show fares, through
			// OnStopSelected.
			mediator.Register<StopSelectedMessage>(this, (StopSelectedMessage msg) => OnStopSelected(msg.Content));


			// Autoload data
			PackLoader = new BingVis.SilverlightClient.GoogleTransit.PackageLoader();

			PackageWorker = new BackgroundWorker();
			PackageWorker.WorkerReportsProgress = false;
			PackageWorker.WorkerSupportsCancellation = false;
			PackageWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PackageWorker_RunWorkerCompleted);
			PackageWorker.DoWork += new DoWorkEventHandler(PackageWorker_DoWork);
			
			// Both worker handlers are attached above, so results always reach
			// PackageWorker_RunWorkerCompleted.
			OnLoadTestData(null);
		}

		private void OnShowCompressFareFile(object parm)
		{
		}

		private void OnFaresListCompressedFareFileFinishedLoading(object sender, EventArgs args)
		{
			if ( this.LastSelectedStop != null )
				this.OnStopSelected(this.LastSelectedStop);
		}

		/// <summary>
		/// Returns without calling fileAction when the dialog is cancelled or returns null.
		/// Otherwise it wraps a read stream of the chosen file in a GTFSFile under a name with a
		/// random suffix from 0 to 98.
		/// </summary>
		private void SelectFile(string title, Action<IGTFSFile> fileAction)
		{
			// Open File
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Multiselect = false;
			var result = dialog.ShowDialog();
			if ( !result.HasValue || !result.Value ) return;

			int randi = new Random().Next(99);

			var textFile = new GTFSFile("ClientLoaded/selectedFile" + randi + ".txt", "selectedFile" + randi + ".txt", dialog.File.OpenRead());
			fileAction(textFile);
		}

		/// <summary>
		/// Same as SelectFile, but the wrapped stream comes from SaveFileDialog.OpenFile, so it is
		/// opened for writing.
		/// </summary>
		private void SaveFile(string title, Action<IGTFSFile> fileAction)
		{
			// Save File
			SaveFileDialog dialog = new SaveFileDialog();
			var result = dialog.ShowDialog();
			if ( !result.HasValue || !result.Value ) return;

			int randi = new Random().Next(99);

			var textFile = new GTFSFile("ClientLoaded/savedFile" + randi + ".txt", "savedFile" + randi + ".txt", dialog.OpenFile());
			fileAction(textFile);
		}

		/// <summary>
		/// Only the Enter key applies the filter, using the current StopsFilter text.
		/// </summary>
		private void OnFilterStopsOnEnter(KeyEventArgs parm)
		{
			if ( parm.Key == Key.Enter )
				this.StopsList.FilterStops.Execute(this.StopsFilter);
		}

		private void OnStopSelected(ITransitStop stop)
		{
			CurrLatLong = new LocationBase(stop.Latitude, stop.Longitude, 10);
			LastSelectedStop = stop;

			// Without loaded fares, only the map moves. The stop is still remembered, so the
			// fares-loaded handler can show its fares later.
			if ( FaresList.LoadedCompressedFares )
				FaresList.ShowFaresForStop.Execute(stop.Name);
		}

		private void OnLoadTestData(object parm)
		{
			PackageWorker.RunWorkerAsync(testFilesDirectory);
		}

		/// <summary>
		/// Runs on the worker thread. The list of parsed files in e.Result is read back in the
		/// completed handler.
		/// </summary>
		private void PackageWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			e.Result = PackLoader.ParseFiles(new SilverlightFileLoader());
		}

		private void PackageWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// On error it shows the message and stops, so neither stops nor fares load.
			if ( e.Error != null )
			{
				MessageBox.Show("Error: " + e.Error.Message);
				return;
			}
			var result = e.Result as List<IGTFSFile>;

			// Load stops
			var stopFile = result.FirstOrDefault(x => x.FileName.Equals("stops.txt", StringComparison.CurrentCultureIgnoreCase));
			if ( stopFile != null )
			{
				LoadStopFile.Execute(stopFile);
			}
			// Load fares
			var faresCompressedFile = result.FirstOrDefault(x => x.FileName.Contains("faresCompressed"));
			if ( faresCompressedFile != null )
				LoadCompressedFareFile.Execute(faresCompressedFile);
		}

		public StopsListViewModel StopsList {get; private set;}
		public FareListViewModel FaresList {get; private set;}

		/// <summary>
		/// These properties raise PropertyChanged only when the value actually changes, so
		/// repeating a value causes no rebinding.
		/// </summary>
		public string StopsFilter
		{
			get
			{
				return stopsFilter;
			}
			set
			{
				if ( this.stopsFilter != value )
				{
					stopsFilter = value;
					OnPropertyChanged("StopsFilter");
				}
			}
		}

		#region Commands
		public DelegateCommand<IGTFSFile> LoadStopFile { get; private set; }
		public DelegateCommand<object> ShowFareFileSelector { get; private set; }
		public DelegateCommand<object> ShowCompressedFareFileSelector { get; private set; }
		public DelegateCommand<object> ShowCompressedFareFileSaver { get; private set; }
		public DelegateCommand<object> ShowCompressFileSelector { get; private set; }

		public DelegateCommand<IGTFSFile> LoadFareFile { get; private set; }
		public DelegateCommand<IGTFSFile> LoadCompressedFareFile { get; private set; }
		public DelegateCommand<CompressCommandArgs> CompressFareFile { get; private set; }

		/// <summary>
		/// Carries the source fare file and the destination file for CompressFareFile; both are
		/// read through their BaseStream.
		/// </summary>
		public class CompressCommandArgs
		{
			public IGTFSFile FareFile { get; set; }
			public IGTFSFile CompressFile { get; set; }
		}

		public DelegateCommand<object> ShowBasicHelp { get; private set; }
		public DelegateCommand<object> ShowAbout { get; private set; }

		public DelegateCommand<KeyEventArgs> FilterOnEnter { get; private set; }
		public DelegateCommand<bool> ToggleShow3DBuildings { get; private set; }
		#endregion

		private IGTFSPackageLoader PackLoader { get; set; }
		private IFareTapLoader fareLoader { get; set; }

		public bool Show3DBuildings
		{
			get
			{
				return show3DBuildings;
			}
			set
			{
				if ( this.show3DBuildings != value )
				{
					this.show3DBuildings = value;
					OnPropertyChanged("Show3DBuildings");
				}
			}
		}

		System.Windows.Visibility loadingVis;
		public System.Windows.Visibility LoadingVis
		{
			get
			{
				return loadingVis;
			}
			set
			{
				if ( this.loadingVis != value )
				{
					this.loadingVis = value;
					OnPropertyChanged("LoadingVis");
				}
			}
		}

		ILocation startupLatLong;
		public ILocation StartupLatLong
		{
			get
			{
				return startupLatLong;
			}
			set
			{
				if ( this.startupLatLong != value )
				{
					this.startupLatLong = value;
					OnPropertyChanged("StartupLatLong");
				}
			}
		}

		ILocation currLatLong;
		public ILocation CurrLatLong
		{
			get
			{
				return currLatLong;
			}
			set
			{
				if ( this.currLatLong != value )
				{
					this.currLatLong = value;
					OnPropertyChanged("CurrLatLong");
				}
			}
		}

		double viewAngle;
		public double ViewAngle
		{
			get
			{
				return viewAngle;
			}
			set
			{
				if ( this.viewAngle != value )
				{
					this.viewAngle = value;
					OnPropertyChanged("ViewAngle");
				}
			}
		}

		IGTFSFile selectedFareFile;
		public IGTFSFile SelectedFareFile
		{
			get
			{
				return selectedFareFile;
			}
			set
			{
				if ( this.selectedFareFile != value )
				{
					this.selectedFareFile = value;
					OnPropertyChanged("SelectedFareFile");
				}
			}
		}

		IGTFSFile selectedCompressFile;
		public IGTFSFile SelectedCompressFile
		{
			get
			{
				return selectedCompressFile;
			}
			set
			{
				if ( this.selectedCompressFile != value )
				{
					this.selectedCompressFile = value;
					OnPropertyChanged("SelectedCompressFile");
				}
			}
		}

		public BingVis.SilverlightClient.Common.ITransitStop LastSelectedStop
		{
			get;
			private set;
		}

		#region Loading File Data
		ITransitStopLoader stopLoader;
		/// <summary>
		/// Kept in a field so that OnStopsFinishedLoading can unhook the handlers from the same
		/// loader. Each stop raised by ItemLoaded is added to StopsList through its AddStop
		/// command.
		/// </summary>
		private void OnLoadStopFile(IGTFSFile stopFile)
		{
			stopLoader = new TransitStopLoader(stopFile);
			stopLoader.ItemLoaded += new ItemLoadedEvent<ITransitStop>(OnStopLoaded);
			stopLoader.DoneProcessing += new DoneProcessingEvent(OnStopsFinishedLoading);

			stopLoader.ProcessFile();
		}

		private void OnStopLoaded(object sender, LoadedEventArgs<ITransitStop> args)
		{
			this.StopsList.AddStop.Execute(args.Item);
		}

		private void OnStopsFinishedLoading(object sender, DoneProcessingEventArgs args)
		{
			// Removing a new delegate instance works, because delegates compare equal by target
			// and method.
			stopLoader.ItemLoaded -= new ItemLoadedEvent<ITransitStop>(OnStopLoaded);
			stopLoader.DoneProcessing -= new DoneProcessingEvent(OnStopsFinishedLoading);
			// The loader's own copies are no longer needed once every stop has been handed to
			// StopsList.
			stopLoader.Items.Clear();
			stopLoader = null;
		}

		private void OnLoadFareFile(IGTFSFile fareFile)
		{

			LoadingVis = System.Windows.Visibility.Visible;
		}

		private void OnLoadCompressedFareFile(IGTFSFile fareFile)
		{
			// When loading finishes, the fares list signals it through
			// CompressedFareFileFinishedLoading, which reselects the last stop.
			FaresList.LoadCompressedFareFile.Execute(fareFile);
			LoadingVis = System.Windows.Visibility.Collapsed;
		}

		/// <summary>
		/// Shows the loading indicator and streams the fare file into the compress file. The
		/// callback receives a stream that OnCompressionCompleted forwards.
		/// </summary>
		private void OnCompressFareFile(CompressCommandArgs args)
		{
			var fareFile = args.FareFile;
			var compressFile = args.CompressFile;

			LoadingVis = System.Windows.Visibility.Visible;

			// The handler is removed before it is added, so repeated runs raise progress once per
			// step.
			FareFileCompressor.CompressorProgressChanged -= new CompressorProgressChangedEvent(OnCompressionProgressChanged);
			FareFileCompressor.CompressorProgressChanged += new CompressorProgressChangedEvent(OnCompressionProgressChanged);
			FareFileCompressor.CompressFareFile(fareFile.BaseStream, compressFile.BaseStream,
				(x) =>
				{
					OnCompressionCompleted(x);
				}
				);		
		}

		/// <summary>
		/// Forwards the compressor's count to listeners as a CompressionProgressEvent.
		/// </summary>
		private void OnCompressionProgressChanged(object sender, CompressorProgressChangedEventArgs args)
		{
			mediator.Send<CompressionProgressEvent>(new CompressionProgressEvent(args.Count));
		}

		/// <summary>
		/// Sends the result stream first. It then queues disposal of both selected files on the UI
		/// dispatcher, where the bound properties are also cleared to null.
		/// </summary>
		private void OnCompressionCompleted(Stream x)
		{
			mediator.Send<CompressionCompletedEvent>(new CompressionCompletedEvent(x));
			
			try
			{
				Deployment.Current.Dispatcher.BeginInvoke(() =>
					{
						SelectedCompressFile.Dispose();
						SelectedFareFile.Dispose();

						SelectedCompressFile = null;
						SelectedFareFile = null;
					});
			}
			catch
			{
				throw new Exception("Problem disposing of selected file resources...");
			}
		}
		#endregion
	}
}
