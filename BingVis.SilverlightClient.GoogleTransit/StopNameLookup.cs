/*
 * Reduces stop names from different sources to one comparable form: lower-case, with " station", "
 * - ", "inbound", "outbound" and double quotes removed, underscores turned into commas and spaces,
 * slashes and brackets trimmed from the ends.
 */
using System;

namespace BingVis.SilverlightClient.GoogleTransit
{
    public static class StopNameLookup
    {
        /// <summary>
        /// Clean up common differences in data source stop names
        /// </summary>
        public static string GetStopName(string stop)
        {
            // Example: "Park Street Station" becomes "park street station", then "park street".
            // The "_" to "," step turns back the underscore CSVParser puts in place of a comma
            // inside quotes. A null stop throws at ToLower.
            return
                stop.ToLower()
                    .Replace(" station", "")
                    .Replace(" - ", "")
                    .Replace("inbound", "")
                    .Replace("outbound", "")
                    .Replace("\"", "")
                    .Replace("_", ",")
                    .Trim(new[] {' ', '/', '\\', '(', ')'});
        }

        public static bool CompareStopNames(string stop1, string stop2)
        {
            // Both names are normalised first, so "Alewife Station" and "ALEWIFE" compare equal.
            return GetStopName(stop1).Equals(GetStopName(stop2), StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
