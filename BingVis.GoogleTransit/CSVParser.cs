/*
 * Turns comma-separated GTFS text lines into CSVLine objects that map each value to a key. A
 * constructor splits a field set into trimmed names. The IGTFSFile constructor uses the file's
 * first line as that set and marks it as a header. GetLines skips that header and maps each
 * remaining line through ParseLine. ParseLine first turns commas inside quoted values into
 * underscores, then splits the line with TextFieldParser. With a header, values are keyed by field
 * name; without one, they are keyed by position. Each ParseLine call overwrites the shared reader
 * and parser fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic.FileIO;
using BingVis.Common;

namespace BingVis.GoogleTransit
{
    public class CSVParser : ICSVParser
    {
        #region private properties
        List<String> _fields;
        int _fieldCount;
        StringReader lineReader;
        TextFieldParser fieldParser;
        bool hasHeader;
        #endregion
        #region public methods (constructors)
        /// <summary>
        /// The file's first line becomes the field names. hasHeader is set after the chained
        /// constructor runs, so GetLines skips that line.
        /// </summary>
        public CSVParser(IGTFSFile file)
            : this(file.Lines.First())
        {
            hasHeader = true;
        }
        /// <summary>
        /// Without a header, ParseLine keys values by position rather than by these names.
        /// </summary>
        public CSVParser(String fieldSet) : this(fieldSet, false) 
        {
        }
        public CSVParser(String fieldSet, bool hasFields)
        {
            _fields = new List<string>();
            // Names are split on every comma with no quote handling, so "stop_id, stop_name" gives
            // "stop_id" and "stop_name".
            foreach (var str in fieldSet.Split(",".ToCharArray()))
            {
                _fields.Add(str.Trim());
            }
            _fieldCount = _fields.Count;
            hasHeader = hasFields;
        }
        #endregion
        #region public methods (business logic)
        public List<ICSVLine> ParseFile(IGTFSFile file)
        {
            return GetLines(file).ToList();
        }
        public IEnumerable<ICSVLine> GetLines(IGTFSFile file)
        {
            var skipCount = hasHeader ? 1 : 0;
            // Select is lazy, so a line is parsed, and a bad row throws, only when the sequence is
            // enumerated. ParseFile forces this with ToList.
            var lines = file.Lines.Skip(skipCount).Select(line => ParseLine(line)).AsEnumerable<ICSVLine>();
            return lines;
        }
        /// <summary>
        /// Returns a CSVLine object. TextFieldParser mishandles quotes and commas,
        /// so commas inside quoted values are replaced with underscores.
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public ICSVLine ParseLine(String line)
        {
            string[] delimiter = new string[] { "," };
            var pattern = "(?<=^|,)\"[^\"]*?,[^\"]*\"";
            // Each pass turns only the first comma found inside a quoted value into an underscore,
            // so a value holding two commas takes two passes. A match starts at a field's opening
            // quote and stays within that field. The loop ends once no quoted comma is left.
            while (Regex.IsMatch(line, pattern))
            {
                // The named group locates the first comma inside the quotes. For a,"x,y" the index
                // is 4, and the line becomes a,"x_y".
                Match m = Regex.Match(line, "(?<=^|,)\"[^\"]*?(?<comma>,)[^\"]*\"");
                int pos = m.Groups["comma"].Index;
                line = line.Remove(pos,1).Insert(pos, "_");
            }
            lineReader = new StringReader(line);
            fieldParser = new TextFieldParser(lineReader);
            fieldParser.TextFieldType = FieldType.Delimited;
            // Quoting is off, so quote characters stay in the returned values.
            fieldParser.HasFieldsEnclosedInQuotes = false;
            fieldParser.Delimiters = delimiter;
            var fieldList = fieldParser.ReadFields();
            Dictionary<String, String> valDict = new Dictionary<string, string>();
            if (hasHeader)
            {
                // The row must have exactly one value per name. Otherwise _fields[index] would go
                // out of range or some names would get no value.
                if (fieldList == null || fieldList.Count() != _fieldCount)
                {
                    throw new ArgumentException("Improper number of values for row");
                }
                fieldList.Select(
                    (currString, index) => {
                        return new KeyValuePair<String, String>(_fields[index], currString);
                    }).ToList().ForEach((pair) =>
                    {
                        // Add throws if the header repeats a name.
                        valDict.Add(pair.Key, pair.Value);
                    });
            }
            else
            {
                List<String> fields = new List<string>();
                // Positional keys run "0", "1", and so on, one per value.
                foreach (var i in Enumerable.Range(0, fieldList.Count()))
                {
                    fields.Add(i.ToString());
                }
                fieldList.Select(
                    (currString, index) =>
                    {
                        return new KeyValuePair<String, String>(fields[index], currString);
                    }).ToList().ForEach((pair) =>
                    {
                        valDict.Add(pair.Key, pair.Value);
                    });
            }
            return new CSVLine(valDict);
        }
        #endregion
    }
}
