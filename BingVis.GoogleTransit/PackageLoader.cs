using System.Collections.Generic;
using System.Linq;

using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class PackageLoader : IGTFSPackageLoader
    {
        /// <summary>
        /// Create a new instance of an IGTFSLoader
        /// </summary>
        public PackageLoader()
        {

        }

        /// <summary>
        /// Parse files from a GTFSFileLoader
        /// </summary>
        /// <param name="fileLoader">A file loader from which to parse formatted google transit feed files</param>
        /// <returns>List of GTFSFiles</returns>
        public List<IGTFSFile> ParseFiles(IFileLoader fileLoader)
        {
            // Forces the lazy Files sequence, so every file is read here in one pass.
            return fileLoader.Files.ToList();
        }
    }
}
