/*
 * Normalizes stop names from fare data so they can be matched with transit stop names. Quotes are
 * removed, underscores become commas, and the name is trimmed and lowercased, then passed through
 * a fixed alias table. CompareStopNames compares two names after this normalization.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public static class FareStopLookup
    {
        /// <summary>
        /// Keys must already be lowercase and normalized, because the lookup happens after ToLower;
        /// values are the names returned.
        /// </summary>
        private static Dictionary<string, string> _lookup = new Dictionary<string, string>
        {
            {"chestnut hills", "chestnut hill ave"},
            {"kendall square", "kendall/mit"},
            {"mass ave", "massachusetts ave."},
            {"south station", "south"},
            {"jfk/u mass", "jfk/umass"},
            {"charles mgh", "charles/mgh"},
            {"park street", "park st."},
            {"andrew square", "andrew sq"},
            {"copley square", "copley"},
            {"state street", "state st."},
            {"courthouse", "court house"},
            {"north station", "north"},
            {"n.e.medical center", "new england medical center" },
            {"kenmore square", "kenmore"},
            {"sullivan square", "sullivan"},
            {"goverment center", "government center" },
            {"heath", "heath st." },
            {"coolidge", "coolidge corner" },
            {"north eastern", "northeastern" },
            {"brigham", "brigham circle" },
            {"st. mary's", "saint mary st"}
        };

        public static string GetStopName(string stop)
        {
            string name = stop.Replace("\"", "").Replace("_", ",").Trim().ToLower();
            // For example "\" Park Street \"" becomes "park street" and maps to "park st."; names
            // missing from the table come back normalized only.
            return _lookup.ContainsKey(name) ? _lookup[name] : name;
        }

        public static bool CompareStopNames(string stop1, string stop2)
        {
            return GetStopName(stop1).Equals(GetStopName(stop2), StringComparison.OrdinalIgnoreCase);
        }
    }
}
