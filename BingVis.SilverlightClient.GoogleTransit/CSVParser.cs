/*
 * Turns the lines of a GTFS file into CSVLine records whose values are keyed by column. A header
 * is split on commas into trimmed field names, either from the file's first line or from a string.
 * GetLines skips the first line when hasHeader is set and lazily hands each remaining line to
 * ParseLine. The header names are used as keys only when hasHeader is true; otherwise values are
 * keyed by their position, even if a header string was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BingVis.SilverlightClient.Common;
using System.IO;
using System.Text.RegularExpressions;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class CSVParser : ICSVParser
    {

        #region ICSVParser Members

        /// <summary>
        /// Takes the header from the file's first line. hasHeader is set here, after the chained
        /// constructor has set it to false, so GetLines skips that header line.
        /// </summary>
        public CSVParser(IGTFSFile file)
            : this(file.Lines.First())
        {
            this.hasHeader = true;
        }

        public CSVParser(string fieldSet)
            : this(fieldSet, false)
        {

        }

        int _fieldCount = 0;
        List<string> _fields;
        bool hasHeader = false;
        /// <summary>
        /// Splits on every comma and trims each name, so a quoted name that contains a comma
        /// becomes two names. _fieldCount is the number of values each row must have when hasHeader
        /// is set.
        /// </summary>
        public CSVParser(string fieldSet, bool hasFields)
        {
            _fields = new List<string>();
            foreach (var item in fieldSet.Split(",".ToCharArray()))
            {
                _fields.Add(item.Trim());
            }
            _fieldCount = _fields.Count;
            hasHeader = hasFields;
        }

        public List<ICSVLine> ParseFile(IGTFSFile file)
        {
            // GetLines is lazy, so ToList is where all rows are parsed and where any row error is
            // thrown.
            var lines = GetLines(file);

            return lines.ToList();

        }

        public IEnumerable<ICSVLine> GetLines(IGTFSFile file)
        {

            var start = hasHeader ? 1 : 0;
            // This is a deferred query: rows are parsed only when enumerated, and each enumeration
            // parses them again.
            var values = from line in file.Lines.Skip(start)
                         select ParseLine(line);



            return values.AsEnumerable();

        }
        StringReader lineReader;
        TextFieldParser fieldParser;
        public ICSVLine ParseLine(string line)
        {


            // Each pass moves one comma out of a quoted value so the field parser does not split
            // there. For example, "a,bc" in quotes becomes "a_bc". A match starts at a field's
            // opening quote and stays within that field.
            while (Regex.IsMatch(line, "(?<=^|,)\"[^\"]*?,[^\"]*\""))
            {
                var match = Regex.Match(line, "(?<=^|,)\"[^\"]*?(?<comma>,)[^\"]*\"");
                var index = match.Groups["comma"].Index;
                line = line.Remove(index, 1).Insert(index, "_");
            }

            // Each call replaces the shared reader and parser fields with ones that read only this
            // line.
            lineReader = new StringReader(line);
            fieldParser = new TextFieldParser(lineReader);

            var tokens = fieldParser.ReadFields();


            var valDict = new Dictionary<string, string>();


            if (hasHeader)
            {
         
                // Rows must match the header width exactly. With the header "stop_id, stop_name",
                // the row "1,Main" passes and the row "1" throws.
                if (tokens == null || tokens.Count() != _fieldCount)
                    throw new ArgumentException(String.Format("Improper number of values for row: {{ {0}, {1} }}", tokens == null ? 0 : tokens.Count(), _fieldCount));
                var fieldValuePairs = tokens.
                    Select((currString, index) => new KeyValuePair<string, string>(_fields[index], currString)).ToList();
                fieldValuePairs.ForEach(pair =>
                {
                 
                    // When header names repeat, the first column's value is kept and later ones
                    // are dropped.
                    if (!valDict.ContainsKey(pair.Key))
                        valDict.Add(pair.Key, pair.Value);
                });
            }
            else
            {
                // Without a header, keys are column positions written as strings, so "a,b" maps
                // "0" to "a" and "1" to "b".
                List<string> fields = new List<string>();
                foreach (var item in Enumerable.Range(0,tokens.Count()))
                {
                    fields.Add(item.ToString());
                }
          
                var fieldValuePairs = tokens.
                    Select((currString, index) =>
                        new KeyValuePair<string, string>(fields[index], currString)).ToList();
                fieldValuePairs.ForEach(pair => valDict.Add(pair.Key, pair.Value));
            }

            return new CSVLine(valDict);




        }

        #endregion
    }
}
