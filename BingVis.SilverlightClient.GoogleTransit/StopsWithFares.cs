/*
 * Says whether a stop name is one of a fixed set of stops that have fare data. The given name is
 * normalised by StopNameLookup and then looked up, both in the set as written and in the set as
 * FareStopLookup rewrites it, so either spelling of a listed stop matches.
 */
namespace BingVis.SilverlightClient.GoogleTransit
{
    using System.Linq;

    public static class StopsWithFares
    {
        /// <summary>
        /// Entries are written lower-case because IsFareStop compares them with a case-sensitive
        /// Contains against an already normalised name, so an entry with capitals could never
        /// match.
        /// </summary>
        private static string[] fareStops = new string[] {
            "newton centre", 
            "reservoir", 
            "woodland", 
            "chestnut hills", 
            "beaconsfield", 
            "fenway", 
            "waban", 
            "brookline village", 
            "longwood", 
            "brookline hills", 
            "newton highlands", 
            "riverside", 
            "kendall square", 
            "mass ave", 
            "roxbury crossing", 
            "wollaston", 
            "south station", 
            "jfk/u mass", 
            "ashmont", 
            "haymarket", 
            "wood island", 
            "broadway", 
            "arlington", 
            "back bay", 
            "green street", 
            "maverick", 
            "braintree", 
            "central square", 
            "aquarium", 
            "forest hills", 
            "quincy adams", 
            "savin hill", 
            "malden center", 
            "downtown crossing", 
            "wonderland", 
            "symphony", 
            "charles mgh", 
            "world trade center", 
            "park street", 
            "science park", 
            "hynes", 
            "revere beach", 
            "andrew square", 
            "copley square", 
            "shawmut", 
            "suffolk downs", 
            "bowdoin", 
            "wellington", 
            "ruggles", 
            "porter square", 
            "chinatown", 
            "boylston", 
            "state street", 
            "courthouse", 
            "north station", 
            "davis square", 
            "lechmere", 
            "n.e.medical center", 
            "alewife", 
            "kenmore square", 
            "community college", 
            "oak grove", 
            "orient heights", 
            "north quincy", 
            "sullivan square", 
            "quincy center", 
            "prudential", 
            "fields corner", 
            "stony brook", 
            "jackson square", 
            "harvard", 
            "airport", 
            "goverment center", 
            "heath", 
            "coolidge", 
            "north eastern", 
            "brigham", 
            "cleveland circle", 
            "st. mary's", 
            "beachmont"
        };

        /// <summary>
        /// Holds only the entries that FareStopLookup.GetStopName changes, in their changed form.
        /// Static initialisers run in textual order, so this must stay below fareStops; placed
        /// above it, fareStops would still be null when the query runs.
        /// </summary>
        private static string[] convertedStops = 
            fareStops.Where(s=>FareStopLookup.GetStopName(s) != s)
                .Select(s=>FareStopLookup.GetStopName(s))
                .ToArray();

        public static bool IsFareStop(string stop)
        {
            // The name is normalised with StopNameLookup, not FareStopLookup, so the listed
            // entries must be in a form that StopNameLookup's output can equal.
            var stopName = StopNameLookup.GetStopName(stop);

            return fareStops.Contains(stopName) || convertedStops.Contains(stopName);
        }
    }
}
