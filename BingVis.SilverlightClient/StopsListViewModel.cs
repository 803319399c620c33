using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BingVis.SilverlightClient.Common;
using System.ComponentModel;
using System.Windows;
using BingVis.SilverlightClient.GoogleTransit;
using System.Windows.Threading;

namespace BingVis.SilverlightClient
{
	/// <summary>
	/// Stops is either _originalStops or a filtered collection; new stops are always added to
	/// _originalStops.
	/// </summary>
	public class StopsListViewModel : ViewModelBase
	{
		private ObservableCollection<TransitStopViewModel> stops;
		public DelegateCommand<ITransitStop> AddStop { get; private set; }
		public DelegateCommand<string> FilterStops { get; private set; }
		private ObservableCollection<TransitStopViewModel> _originalStops { get; set; }
		private BackgroundWorker filterWorker;

		public ObservableCollection<TransitStopViewModel> Stops
		{
			get { return stops; }
			private set {
				if ( stops != value ) {
					stops = value;
					OnPropertyChanged( "Stops" );
				}
			}
		}

		public StopsListViewModel()
		{
			_originalStops = new ObservableCollection<TransitStopViewModel>();
			AddStop = new DelegateCommand<ITransitStop>( OnAddStop, true );
			FilterStops = new DelegateCommand<string>( OnFilterStops );

			Stops = _originalStops;
		}

		delegate void AddStopDelegate( ITransitStop stop );

		private void OnAddStop( ITransitStop stop )
		{
			//throws a ui threading error if you add a new item to the collection and
			//this code is not executed on the dispatcher
			if ( Deployment.Current != null )
				Deployment.Current.Dispatcher.BeginInvoke( () => AddNewStop(stop ));
			else
				AddNewStop( stop );
		}

		private void AddNewStop(ITransitStop stop)
		{
			// A stop that is already present, compared by reference to its ITransitStop, is
			// skipped. The check runs against the full list, whatever filter is shown.
			if ( !_originalStops.Any( x => x.Stop == stop ) ) {
				_originalStops.Add( new TransitStopViewModel( stop ) );
				AddStop.CommandExecuted = true;
			}

			// Adding a stop leaves any active filter and shows the full list again.
			if ( _originalStops != Stops )
				Stops = _originalStops;
		}

		private void OnFilterStops( string parm )
		{
			BackgroundWorker workerThread = filterWorker = new BackgroundWorker();
			workerThread.WorkerReportsProgress = true;
			workerThread.WorkerSupportsCancellation = false;
			workerThread.DoWork += new DoWorkEventHandler( filterWorker_DoWork );
			workerThread.ProgressChanged += new ProgressChangedEventHandler( filterWorker_ProgressChanged );
			workerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler( filterWorker_RunWorkerCompleted );

			// The visible list is emptied first, and the worker then fills it one matching item at
			// a time. A null or empty filter restores the full list straight away.
			Stops = string.IsNullOrEmpty( parm ) ? _originalStops : new ObservableCollection<TransitStopViewModel>();
			workerThread.RunWorkerAsync( parm );
		}

		void filterWorker_DoWork( object sender, DoWorkEventArgs e )
		{
			var bw = sender as BackgroundWorker;
			string filter = e.Argument as string ?? string.Empty;

			// A null or empty filter has already restored the full list on the UI thread, and no
			// progress reports are sent.
			if ( filter == string.Empty ) {
				e.Result = 0;
			}
			else {
				filter = filter.ToLower();
				bw.ReportProgress( 0 );

			    IEnumerable<TransitStopViewModel> matches;
                // A filter that starts or ends with '$' searches only fare stops; the '$' and any
                // spaces are trimmed off before matching.
                if (!filter.StartsWith("$") && !filter.EndsWith("$"))
                    matches = _originalStops.Select(stop => 
                        new { stop, stopColor = StopColorLookup.GetStopColors(StopNameLookup.GetStopName(stop.Stop.Name)).FirstOrDefault() })
                        .Select(a => new { a, routeName = (a.stopColor == null) ? "NotFound" : StopColorLookup.GetRouteFromColor(a.stopColor) })
                        .Where(a => a.a.stop.Stop.Name.Equals(filter, StringComparison.OrdinalIgnoreCase) || 
                             a.a.stop.Stop.Name.ToLower().Contains(filter) || 
                             a.a.stop.Stop.Code.ToLower().Contains(filter) || 
                             a.a.stop.Stop.Description.ToLower().Contains(filter) ||
                             filter.Equals(a.routeName, StringComparison.OrdinalIgnoreCase))//basically this is the search text == stop route that stop services
                        .Select(a => a.a.stop);
                else
                {
                    filter = filter.Trim(new char[] { '$', ' ' });
                    matches = _originalStops.Select(stop =>
                        new { stop, stopColor = StopColorLookup.GetStopColors(StopNameLookup.GetStopName(stop.Stop.Name)).FirstOrDefault() })
                        .Select(a => new { a, routeName = (a.stopColor == null) ? "NotFound" : StopColorLookup.GetRouteFromColor(a.stopColor) })
                        .Where(a => StopsWithFares.IsFareStop(a.a.stop.Stop.Name) &&
                            (a.a.stop.Stop.Name.Equals(filter, StringComparison.OrdinalIgnoreCase) ||
                            a.a.stop.Stop.Name.ToLower().Contains(filter) ||
                            a.a.stop.Stop.Code.ToLower().Contains(filter) ||
                            a.a.stop.Stop.Description.ToLower().Contains(filter) ||
                            filter.Equals(a.routeName, StringComparison.OrdinalIgnoreCase)))//basically this is the search text == stop route that stop services
                        .Select(a => a.a.stop);
                }

                // matches is lazy, so Count and then the foreach run the route lookups twice for
                // every stop.
                var count = matches.Count();
				int x = 0;
				foreach ( var item in matches ) {
					x++;
					// Each match is passed to the UI thread through UserState, because
					// ProgressChanged runs on the thread that started the worker.
					bw.ReportProgress( x * 100 / count, item );
				}

				e.Result = x;
			}
		}

		void filterWorker_ProgressChanged( object sender, ProgressChangedEventArgs e )
		{
			var newItem = e.UserState as TransitStopViewModel;
			// The first ReportProgress(0) carries no item and only raises the change notification.
			// Matches of an earlier filter, or of one left by adding a stop, are dropped.
			if ( newItem != null && sender == filterWorker && Stops != _originalStops )
				Stops.Add( newItem );

			OnPropertyChanged( "Stops" );
		}

		void filterWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			OnPropertyChanged( "Stops" );
		}
	}
}
