/*
 * Cleans a stop name and maps known variant spellings to one form, so that two names can be
 * compared by their standardized forms.
 */
using System;
using System.Collections.Generic;

namespace BingVis.GoogleTransit
{
    public static class FareStopLookup
    {
        /// <summary>
        /// Keys must be lowercase, with quotes removed and underscores already turned to commas,
        /// because GetStopName looks them up only after that cleanup. A key in any other form is
        /// never matched. Values are returned as written.
        /// </summary>
        private static Dictionary<string, string> _lookup = new Dictionary<string, string>()
        {
            {"chestnut hills", "chestnut hill ave"},
            {"kendall square","kendall/mit"},
            {"mass ave", "massachusetts ave."},
            {"south station","south"},
            {"jfk/u mass","jfk/umass"},
            {"charles mgh", "charles/mgh"},
            {"park street", "park st."},
            {"andrew square", "andrew sq"},
            {"copley square","copley"},
            {"state street", "state st."},
            {"courthouse","court house"},
            {"north station","north"},
            {"n.e.medical center","new england medical center"},
            {"kenmore square","kenmore"},
            {"sullivan square","sullivan"},
            {"goverment center","government center"},
            {"heath","heath st."},
            {"coolidge","coolidge corner"},
            {"north eastern","northeastern"},
            {"brigham","brigham circle"},
            {"st. mary's","saint mary st"}
        };

        public static string GetStopName(string stop)
        {
            // Example: "\"Park Street\" " becomes "park street", which the table maps to "park
            // st.". A name with no entry comes back only cleaned, so "Harvard" becomes "harvard".
            var stopName = stop.Replace("\"", "").Replace("_", ",").Trim().ToLower();

            if (_lookup.ContainsKey(stopName))
                return _lookup[stopName];
            else
                return stopName;
        }

        /// <summary>
        /// Compare two stop names for equality
        /// </summary>
        /// <param name="stop1">First Stop</param>
        /// <param name="stop2">Second Stop</param>
        /// <returns>Whether the names are the same for the stop</returns>
        public static bool CompareStopNames(string stop1, string stop2)
        {
            // Both names go through GetStopName, so "Copley Square" and "copley" compare equal.
            return GetStopName(stop1).Equals(GetStopName(stop2), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
