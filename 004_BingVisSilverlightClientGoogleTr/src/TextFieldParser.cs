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
                string port = "";
                int fieldCount = 0;
                char c = ' ';
                var fields = new List<string>();
                try
                {
                    for (int i = 0; i < line.Length; i++)
                    {
                        c = line[i];
                        // A closing quote ends the field at once, so the comma after it sees an
                        // empty buffer and adds nothing.
                        if (c == '"')
                        {
                            if (inQuotes)
                            {
                                fields.Add(port);
                                port = "";
                                fieldCount++;
                            }
                            inQuotes = !inQuotes;
                        }
                        else if (c == ',' && !inQuotes)
                        {
                            // Empty buffers are skipped, so empty unquoted fields between commas
                            // are dropped and later fields shift left.
                            if (port != "")
                            {
                                fields.Add(port);
                                port = "";
                                fieldCount++;
                            }
                        }
                        else port += c;
                    }
                    // Adds the last field, which may be empty when the line ends in a comma or a
                    // closing quote.
                    fields.Add(port);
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
