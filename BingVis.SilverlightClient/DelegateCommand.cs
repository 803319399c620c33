using System;
using System.Windows.Input;

namespace BingVis.SilverlightClient
{
	/// <summary>
	/// A command that runs an action with a typed parameter. CommandExecuted is set once the action
	/// has run, unless the command is built to let its action set it.
	/// </summary>
	public class DelegateCommand<T> : ICommand
	{
		private readonly Action<T> executeMethod;
		private readonly bool actionSetsExecuted;

		public DelegateCommand( Action<T> executeMethod )
			: this( executeMethod, false )
		{
		}

		public DelegateCommand( Action<T> executeMethod, bool actionSetsExecuted )
		{
			this.executeMethod = executeMethod;
			this.actionSetsExecuted = actionSetsExecuted;
		}

		public bool CommandExecuted { get; set; }

		public event EventHandler CanExecuteChanged { add { } remove { } }

		public bool CanExecute( object parameter )
		{
			return true;
		}

		void ICommand.Execute( object parameter )
		{
			Execute( (T)parameter );
		}

		public void Execute( T parameter )
		{
			CommandExecuted = false;
			executeMethod( parameter );
			if ( !actionSetsExecuted )
				CommandExecuted = true;
		}
	}
}
