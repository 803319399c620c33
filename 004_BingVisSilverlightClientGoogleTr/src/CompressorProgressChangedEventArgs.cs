using System;

namespace BingVis.SilverlightClient.GoogleTransit
{
    /// <summary>
    /// Event data carrying a single progress count for the compressor.
    /// </summary>
    public class CompressorProgressChangedEventArgs : EventArgs
    {
        public int Count { get; set; }
    }
}
