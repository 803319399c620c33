/*
 * Event data for a finished run: how many items were processed, whether errors occurred, and an
 * untyped result.
 */
using System;

namespace BingVis.Common
{
	public class DoneProcessingEventArgs : EventArgs
	{
		public DoneProcessingEventArgs(int numP, bool hadError, object result)
		{
			NumProcessed = numP;
			HadErrors = hadError;
			Result = result;
		}
		public int NumProcessed { get; set; }
		public bool HadErrors { get; set; }
		/// <summary>
		/// Typed as object, so handlers must cast it.
		/// </summary>
		public object Result { get; set; }
	}
}
