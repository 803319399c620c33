using System.ComponentModel;

namespace BingVis.SilverlightClient
{
	/// <summary>
	/// Base of the view models: tells bound views which property changed.
	/// </summary>
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged( string propertyName )
		{
			var handler = PropertyChanged;
			if ( handler != null )
				handler( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}
}
