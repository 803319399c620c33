/*
 * Represents one text file of lines, held either as an in-memory string array or as a readable
 * stream, and hands out those lines through Lines. The path and FileInfo constructors open the
 * file for reading and pass the stream to the stream constructor, while the array constructor
 * stores the lines as given. Lines reads the array if there is one, else the stream from its
 * start, else yields one empty string. Dispose and the finalizer clear both sources and close the
 * reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BingVis.SilverlightClient.Common;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class GTFSFile : IGTFSFile, IDisposable
    {
        private string[] _fileContents;
        private StreamReader _fileStream;

        public string FullPath { get; private set; }
        public string FileName { get; private set; }

        public Stream BaseStream
        {
            get
            {
                // Null when the file was built from a string array or from a null stream.
                return _fileStream == null ? null : _fileStream.BaseStream;
            }
        }

        public GTFSFile(string fileName, string[] fileContents)
        {
            FullPath = fileName;
            // FullPath keeps the argument as given, while FileName drops its directories, so
            // "data/stops.txt" gives "stops.txt".
            FileName = Path.GetFileName(fileName);

            _fileContents = fileContents;
        }

        public GTFSFile(string fileName) : this(new FileInfo(fileName)) {}
            public GTFSFile(FileInfo file) : this(file.FullName, Path.GetFileName(file.FullName), File.OpenRead(file.FullName)) {}
        
        public GTFSFile(string filePath, string fileName, Stream fileStream)
        {
            FullPath = filePath;
            FileName = fileName;

            // A null stream leaves no reader, so Lines then yields one empty string.
            if (fileStream != null) _fileStream = new StreamReader(fileStream);
        }

        ~GTFSFile()
        {
            // Any exception thrown while closing during finalization is caught and ignored.
            try
            {
                _fileContents = null;
                        
                if (_fileStream != null)
                {
                    _fileStream.Close();
                    _fileStream = null;
                }
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            // After Dispose both sources are null, so Lines yields a single empty string.
            _fileContents = null;

            if (_fileStream != null)
            {
                _fileStream.Close();
                _fileStream = null;
            }
        }

        /// <summary>
        /// use yield to gain access to the lines in the file
        /// Note that this gives us a string version of the file, so care should be taken with performance critical situations.
        /// </summary>
        public IEnumerable<string> Lines
        {
            get
            {
                if (_fileContents != null)
                {
                    foreach (string l in _fileContents)
                    {
                        yield return l;
                    }
                }
                else if (_fileStream != null)
                {
                    // Each pass rewinds the stream and reads it with a new reader, so every
                    // enumeration starts at the first line.
                    _fileStream.BaseStream.Position = 0;
                    _fileStream = new StreamReader(_fileStream.BaseStream);
                    while (!_fileStream.EndOfStream)
                    {
                        string l = _fileStream.ReadLine();
                        yield return l;
                    }
                }
                else
                {
                    yield return "";
                }
            }
        }
    }
}
