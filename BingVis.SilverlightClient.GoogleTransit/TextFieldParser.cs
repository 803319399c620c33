using System;
using System.Collections.Generic;
using System.IO;
using BingVis.SilverlightClient.Common;
using System.Linq;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public class TextFieldParser
    {
        const int MAX_FIELDS = 500;
        StringReader _reader;
        public TextFieldParser(StringReader lineReader)
        {
            _reader = lineReader;
        }
        /// <summary>
        /// Reads one line; a line with no comma comes back as a single field.
        /// </summary>
        public string[] ReadFields()
        {
            var line = _reader.ReadLine();

            if (!line.Contains(","))
            {
                return new string[]{ line };
            }
            else
            {
                bool inQuotes = false;
                string field = "";
                int fieldCount = 0;
                char c = ' ';
                var fields = new List<string>();
                try
                {
                    for (int i = 0; i < line.Length; i++)
                    {
                        c = line[i];
                        // A quote only opens or closes quoting; the field goes on to the next
                        // comma outside quotes.
                        if (c == '"')
                        {
                            inQuotes = !inQuotes;
                        }
                        else if (c == ',' && !inQuotes)
                        {
                            // Every comma ends one field, so an empty field between two commas
                            // is kept.
                            fields.Add(field);
                            field = "";
                            fieldCount++;
                        }
                        else field += c;
                    }
                    // Adds the last field, which is empty when the line ends in a comma.
                    fields.Add(field);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                return fields.ToArray();
            }
        }
    }
}
