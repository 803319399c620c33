// Stand-in for Silverlight's System.Windows.Application and StreamResourceInfo: a packaged file is
// read from the program's own folder, at the relative path the resource URI names.
using System;
using System.IO;
using System.Windows.Resources;

namespace System.Windows
{
    public class Application
    {
        /// <summary>
        /// Opens the packaged file at the URI's relative path, or gives null when there is none.
        /// </summary>
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            var path = Path.Combine(AppContext.BaseDirectory, uriResource.OriginalString);
            return File.Exists(path) ? new StreamResourceInfo(File.OpenRead(path)) : null;
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}
