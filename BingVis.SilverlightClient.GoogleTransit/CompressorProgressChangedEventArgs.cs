/*
 * Event args and delegate for reporting a compressor's progress as one count.
 */
using System;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public delegate void CompressorProgressChangedEvent(object sender, CompressorProgressChangedEventArgs args);

    public class CompressorProgressChangedEventArgs : EventArgs
    {
        public int Count { get; set; }
    }
}
