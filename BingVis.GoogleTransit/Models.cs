/*
 * Exposes GTFS feed text line by line, from an in-memory string array or lazily from a file on
 * disk, and normalizes stop names so names from different sources can be matched. GTFSFile keeps
 * whichever source its constructor received. Lines prefers the array, then the file, and otherwise
 * yields one empty line. StopNameLookup compares two names by running both through the same
 * cleanup and then comparing them without case.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using BingVis.Common;
using Microsoft.VisualBasic.FileIO;

#endregion

namespace BingVis.GoogleTransit
{
    public class GTFSFile : IGTFSFile
    {
        /// <summary>
        /// Set only by the array constructor; when it is non-null, Lines reads from it and ignores
        /// _file.
        /// </summary>
        private string[] _fileContents;
        private FileInfo _file;

        public GTFSFile(string fileName, string[] fileContents)
        {
            FullPath = fileName;
            FileName = Path.GetFileName(fileName);
            _fileContents = fileContents;
        }

        /// <summary>
        /// Only builds a FileInfo, so the file is not opened until Lines is enumerated.
        /// </summary>
        public GTFSFile(string fileName) : this(new FileInfo(fileName))
        {
        }

        public GTFSFile(FileInfo file)
        {
            FullPath = file.FullName;
            FileName = Path.GetFileName(file.FullName);
            _file = file;
        }

        public string FullPath { get; private set; }
        public string FileName { get; private set; }

        public IEnumerable<string> Lines
        {
            get
            {
                if (_fileContents != null)
                {
                    foreach (var line in _fileContents)
                    {
                        yield return line;
                    }
                }
                else
                {
                    if (_file != null)
                    {
                        // Each pass opens the file with its own reader and closes it when the pass
                        // ends, so every enumeration starts at the first line and no handle is
                        // left open.
                        using (var reader = _file.OpenText())
                        {
                            while (!reader.EndOfStream)
                            {
                                yield return reader.ReadLine();
                            }
                        }
                    }
                    else
                    {
                        // With neither source set, enumeration yields a single empty string rather
                        // than nothing.
                        yield return "";
                    }
                }
            }
        }
    }

    public static class StopNameLookup
    {
        /// <summary>
        /// Clean up common differences in data source stop names
        /// </summary>
        public static string GetStopName(string stop)
        {
            // Steps run in order on the lowered text, so "Union Station - Inbound" becomes "union
            // - inbound", then "unioninbound", then "union"; the final trim removes only leading
            // and trailing spaces, slashes and parentheses.
            return
                stop.ToLower()
                    .Replace(" station", "")
                    .Replace(" - ", "")
                    .Replace("inbound", "")
                    .Replace("outbound", "")
                    .Replace("\"", "")
                    .Replace("_", ",")
                    .Trim(new[] {' ', '/', '\\', '(', ')'});
        }

        public static bool CompareStopNames(string stop1, string stop2)
        {
            return GetStopName(stop1).Equals(GetStopName(stop2), StringComparison.CurrentCultureIgnoreCase);
        }
    }
    
}
