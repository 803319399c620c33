using System.Collections.Generic;

namespace BingVis.Common
{
	/// <summary>
	/// Defines any class which loads the contents of GTFS file(s),
	/// returning a corresponding IGTFSFile class for each file.
	/// </summary>
	public interface IFileLoader
	{
		/// <summary>
		/// Each file yields one IGTFSFile, which exposes its raw lines.
		/// </summary>
		IEnumerable<IGTFSFile> Files { get; }
	}

	/// <summary>
	/// Defines a generalized GTFS File that contains lines of a given CSV file.
	/// </summary>
	public interface IGTFSFile
	{
		string FullPath { get; }
		string FileName { get; }
		/// <summary>
		/// These are the raw text lines, header included if present. Parsing them is left to an
		/// ICSVParser.
		/// </summary>
		IEnumerable<string> Lines { get; }
	}

	/// <summary>
	/// Defines an interface for loading GTFS Files and processing them,
	/// based on an implemented interface.
	/// </summary>
	public interface IGTFSPackageLoader
	{
		/// <summary>
		/// Returns every file the loader supplied as a list.
		/// </summary>
		List<IGTFSFile> ParseFiles(IFileLoader fileLoader);
	}
}
