// Stand-in for Silverlight's OpenFileDialog and SaveFileDialog: ShowDialog reads a file's path
// from standard input, and an empty line or the end of the input means the user cancelled.
using System;
using System.IO;

namespace System.Windows.Controls
{
    public class OpenFileDialog
    {
        public bool Multiselect { get; set; }

        public FileInfo File { get; private set; }

        public bool? ShowDialog()
        {
            var path = Console.In.ReadLine();
            File = string.IsNullOrWhiteSpace(path) ? null : new FileInfo(path.Trim());
            return File != null;
        }
    }

    public class SaveFileDialog
    {
        private string path;

        public bool? ShowDialog()
        {
            path = Console.In.ReadLine();
            return !string.IsNullOrWhiteSpace(path);
        }

        /// <summary>
        /// Creates or empties the chosen file; the stream can be read as well as written.
        /// </summary>
        public Stream OpenFile()
        {
            return new FileStream(path.Trim(), FileMode.Create, FileAccess.ReadWrite);
        }
    }
}
