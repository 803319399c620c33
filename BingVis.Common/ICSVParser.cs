using System.Collections.Generic;

namespace BingVis.Common
{
	/// <summary>
	/// Defines parser interface for handling abstract CSV files
	/// </summary>
	public interface ICSVParser
	{
		/// <summary>
		/// ParseFile returns a whole list; GetLines returns a sequence instead.
		/// </summary>
		List<ICSVLine> ParseFile(IGTFSFile file);
		IEnumerable<ICSVLine> GetLines(IGTFSFile file);
		ICSVLine ParseLine(string line);
	}
}
