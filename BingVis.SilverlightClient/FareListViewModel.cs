using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BingVis.SilverlightClient.Common;
using BingVis.SilverlightClient.GoogleTransit;

namespace BingVis.SilverlightClient
{
	public delegate void CompressedFareFileFinishedLoadingEvent( object sender, EventArgs args );

	/// <summary>
	/// Holds the taps of the last compressed fare file loaded, and shows one stop's fares through
	/// the day in quarter hours.
	/// </summary>
	public class FareListViewModel : ViewModelBase
	{
		private List<CompressedFareTap> compressedFares = new List<CompressedFareTap>();
		private ObservableCollection<FareViewModel> fares = new ObservableCollection<FareViewModel>();
		private bool loadedCompressedFares;

		public event CompressedFareFileFinishedLoadingEvent CompressedFareFileFinishedLoading;

		public FareListViewModel()
		{
			LoadCompressedFareFile = new DelegateCommand<IGTFSFile>( OnLoadCompressedFareFile );
			ShowFaresForStop = new DelegateCommand<string>( OnShowFaresForStop );
		}

		public DelegateCommand<IGTFSFile> LoadCompressedFareFile { get; private set; }
		public DelegateCommand<string> ShowFaresForStop { get; private set; }

		public ObservableCollection<FareViewModel> Fares
		{
			get { return fares; }
			private set {
				if ( fares != value ) {
					fares = value;
					OnPropertyChanged( "Fares" );
				}
			}
		}

		public bool LoadedCompressedFares
		{
			get { return loadedCompressedFares; }
			private set {
				if ( loadedCompressedFares != value ) {
					loadedCompressedFares = value;
					OnPropertyChanged( "LoadedCompressedFares" );
				}
			}
		}

		private void OnLoadCompressedFareFile( IGTFSFile file )
		{
			var loader = new CompressedFareTapLoader( file );
			loader.DoneProcessing += ( sender, args ) =>
			{
				compressedFares = loader.Items;
				LoadedCompressedFares = true;

				if ( CompressedFareFileFinishedLoading != null )
					CompressedFareFileFinishedLoading( this, EventArgs.Empty );
			};
			loader.ProcessFile();
		}

		/// <summary>
		/// Each quarter hour of the day gets the sum of the stop's taps at that time of day. The
		/// stop is matched as SelectiveFareTapLoader matches it.
		/// </summary>
		private void OnShowFaresForStop( string stopName )
		{
			var taps = compressedFares.Where( t => FareStopLookup.CompareStopNames( t.StopName, StopNameLookup.GetStopName( stopName ) ) ).ToList();

			Fares = new ObservableCollection<FareViewModel>( FareViewUtility.EmptyQuarterHoursList.Select( q =>
				new FareViewModel( q.Time ) { Amount = taps.Where( t => t.Time.TimeOfDay == q.Time.TimeOfDay ).Sum( t => t.Amount ) } ) );
		}
	}
}
