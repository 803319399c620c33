using System.Collections.Generic;
using System.IO;
using System.Linq;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    /// <summary>
    /// Treats every file in one directory as a feed file. Subdirectories are not searched.
    /// </summary>
    public class DirectoryFileLoader : IFileLoader
    {
        private string _dirPath;

        /// <summary>
        /// Get an enumerable sequence of files from a directory
        /// </summary>
        public IEnumerable<IGTFSFile> Files
        {
            // This is an iterator, so each enumeration lists the directory again and reads each
            // file fully as it is reached.
            get
            {
                var files = Directory.GetFiles(_dirPath);

                if (files != null)
                    foreach (var file in files)
                        yield return new GTFSFile(file, File.ReadAllLines(file));
            }
        }

        /// <summary>
        /// Create a new Directory File Loader based on a directory
        /// </summary>
        /// <param name="dirPath">Path to the directory files will be read from</param>
        public DirectoryFileLoader(string dirPath)
        {
            _dirPath = dirPath;
        }
    }
}
