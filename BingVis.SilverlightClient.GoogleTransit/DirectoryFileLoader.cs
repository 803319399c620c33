/*
 * Exposes each file directly inside one directory as a GTFS file object. The directory is listed
 * anew every time Files is enumerated.
 */
using System.Collections.Generic;
using System.IO;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class DirectoryFileLoader : IFileLoader
    {
        string _dirPath;

        public IEnumerable<IGTFSFile> Files
        {
            get
            {
                // GetFiles runs only when enumeration starts, so a bad path fails then, not in the
                // constructor.
                foreach (string file in Directory.GetFiles(_dirPath))
                {
                   yield return new GTFSFile(file);
                }
            }
        }

        public DirectoryFileLoader(string dirPath)
        {
            _dirPath = dirPath;
        }
    }
}
