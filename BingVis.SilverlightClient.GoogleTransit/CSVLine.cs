/*
 * Wraps one parsed CSV row so its fields can be read by header name or by position. The
 * constructor numbers the dictionary's values 0, 1, 2 and so on, in the order the dictionary
 * enumerates them, and both indexers give "" instead of throwing for a name or position the row
 * lacks.
 */
namespace BingVis.SilverlightClient.GoogleTransit {
    using System.Collections.Generic;
    using System.Linq;
    using BingVis.SilverlightClient.Common;

    public class CSVLine : ICSVLine {
        private Dictionary<string, string> _fields;
        private Dictionary<int, string> _columns;

        public CSVLine(Dictionary<string, string> fields) {
            _fields = fields;
            _columns = new Dictionary<int, string>();
            int col = 0;
            foreach (var value in _fields.Values) {
                _columns[col] = value;
                col++;
            }
        }

        public string this[string fieldName] {
            get {
                // A name the header never had gives "", as line["zone_id"] does in the parser
                // tests, so callers cannot tell a missing column from an empty field.
                if (_fields.ContainsKey(fieldName) == false) {
                    return "";
                }
                return _fields[fieldName];
            }
        }

        public string this[int column] {
            get {
                if (_columns.ContainsKey(column) == false) {
                    return "";
                }
                return _columns[column];
            }
        }


        public IEnumerable<string> Values {
            // Keys are sorted so the values come back in the numbering the constructor gave them,
            // e.g. "70061", "Alewife", "".
            get { foreach (var key in _columns.Keys.OrderBy(x=> x)) {
                    yield return _columns[key];
                }
            }
        }
    }
}
