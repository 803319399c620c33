/*
 * Collects a loader's files into a list. Enumerating them fully once means a directory-backed
 * loader reads its directory at this call.
 */
using System.Collections.Generic;
using System.Linq;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class PackageLoader : IGTFSPackageLoader
    {
        public PackageLoader()
        {
        }

        /// <summary>
        /// Parse the package
        /// </summary>
        /// <param name="fileLoader"></param>
        public List<IGTFSFile> ParseFiles(IFileLoader fileLoader)
        {
            return fileLoader.Files.ToList();
        }
    }
}
