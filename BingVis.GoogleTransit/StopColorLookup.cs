/*
 * Maps a lowercase stop-name string to a list of color strings, so stops with no color data of
 * their own can still be drawn with a line color. The table is built once in a static field and
 * never changes after that. GetStopColors is its only entry point. The lookup is a single exact
 * key match, and a name that is not in the table gives an empty list instead of null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BingVis.GoogleTransit
{
    /// <summary>
    /// The table is filled by a collection initializer when the type is first used, and this class
    /// offers no way to add or remove entries afterwards. Each Add in the initializer throws on a
    /// repeated key, so a duplicate name added to the table would make the type fail to initialize,
    /// and every call would then fail too. Entries are grouped by line, and every stop in a group
    /// shares one color string. Each list holds exactly one color, though the list type would allow
    /// a stop served by several lines to carry more. Many keys are a station name with a line or
    /// direction word stuck straight on, such as "park stgreen line eastbound" and "state stto oak
    /// grove". Other keys are the bare name, such as "riverside" next to "riversidegreen line".
    /// Both spellings are listed because the lookup only ever matches whole strings.
    /// </summary>
    public static class StopColorLookup
    {
        //We have to provide a table that provides the colors for stations with missing color data.

        private static Dictionary<string, List<string>> stopColorLookup = new Dictionary<string, List<string>>()
        {
            {"lechmeregreen line" , new List<string>(){"#427B1D"}},
            {"science parkgreen line", new List<string>(){"#427B1D"}},
            {"northgreen line", new List<string>(){"#427B1D"}},
            {"haymarketgreen line", new List<string>(){"#427B1D"}},
            {"government centergreen line westbound" , new List<string>(){"#427B1D"}},
            {"park stgreen lineb berth" , new List<string>(){"#427B1D"}},
            {"boylston", new List<string>(){"#427B1D"}},
            {"arlington", new List<string>(){"#427B1D"}},
            {"copley", new List<string>(){"#427B1D"}},
            {"hynes", new List<string>(){"#427B1D"}},
            {"kenmore", new List<string>(){"#427B1D"}},
            {"blandford st", new List<string>(){"#427B1D"}},
            {"boston univ east", new List<string>(){"#427B1D"}},
            {"boston univ central", new List<string>(){"#427B1D"}},
            {"boston univ westgreen line b", new List<string>(){"#427B1D"}},
            {"saint paul st", new List<string>(){"#427B1D"}},
            {"pleasant st", new List<string>(){"#427B1D"}},
            {"babcock st", new List<string>(){"#427B1D"}},
            {"packards corner", new List<string>(){"#427B1D"}},
            {"harvard avewestbound", new List<string>(){"#427B1D"}},
            {"griggs st", new List<string>(){"#427B1D"}},
            {"allston st", new List<string>(){"#427B1D"}},
            {"warren st", new List<string>(){"#427B1D"}},
            {"washington st", new List<string>(){"#427B1D"}},
            {"sutherland rd", new List<string>(){"#427B1D"}},
            {"chiswick rdgreen line b", new List<string>(){"#427B1D"}},
            {"chestnut hill ave", new List<string>(){"#427B1D"}},
            {"south st", new List<string>(){"#427B1D"}},
            {"boston collegegreen line", new List<string>(){"#427B1D"}},
            {"boston college", new List<string>(){"#427B1D"}},
            {"chiswick rd", new List<string>(){"#427B1D"}},
            {"harvard ave", new List<string>(){"#427B1D"}},
            {"boston univ west", new List<string>(){"#427B1D"}},
            {"blanford st", new List<string>(){"#427B1D"}},
            {"park stgreen line eastbound", new List<string>(){"#427B1D"}},
            {"government centergreen line eastbound", new List<string>(){"#427B1D"}},
            {"park stgreen linec branch berth" , new List<string>(){"#427B1D"}},
            {"saint mary st", new List<string>(){"#427B1D"}},
            {"hawes st", new List<string>(){"#427B1D"}},
            {"kent st", new List<string>(){"#427B1D"}},
            {"coolidge corner", new List<string>(){"#427B1D"}},
            {"summit ave", new List<string>(){"#427B1D"}},
            {"brandon hall", new List<string>(){"#427B1D"}},
            {"fairbanks st", new List<string>(){"#427B1D"}},
            {"washington sq", new List<string>(){"#427B1D"}},
            {"tappan st", new List<string>(){"#427B1D"}},
            {"dean rd", new List<string>(){"#427B1D"}},
            {"englewood ave", new List<string>(){"#427B1D"}},
            {"cleveland circle platform", new List<string>(){"#427B1D"}},
            {"park stgreen lined branch berth" , new List<string>(){"#427B1D"}},
            {"fenway", new List<string>(){"#427B1D"}},
            {"longwood", new List<string>(){"#427B1D"}},
            {"brookline village", new List<string>(){"#427B1D"}},
            {"brookline hills", new List<string>(){"#427B1D"}},
            {"beaconsfield", new List<string>(){"#427B1D"}},
            {"reservoir", new List<string>(){"#427B1D"}},
            {"chestnut hill", new List<string>(){"#427B1D"}},
            {"newton centre", new List<string>(){"#427B1D"}},
            {"newton highlands", new List<string>(){"#427B1D"}},
            {"eliot", new List<string>(){"#427B1D"}},
            {"waban", new List<string>(){"#427B1D"}},
            {"woodland", new List<string>(){"#427B1D"}},
            {"riversidegreen line", new List<string>(){"#427B1D"}},
            {"riverside", new List<string>(){"#427B1D"}},
            {"park stgreen linee line berth", new List<string>(){"#427B1D"}},
            {"prudential", new List<string>(){"#427B1D"}},
            {"symphony", new List<string>(){"#427B1D"}},
            {"northeastern", new List<string>(){"#427B1D"}},
            {"museum of fine arts", new List<string>(){"#427B1D"}},
            {"longwood med area", new List<string>(){"#427B1D"}},
            {"brigham circle", new List<string>(){"#427B1D"}},
            {"fenwood rd", new List<string>(){"#427B1D"}},
            {"mission park", new List<string>(){"#427B1D"}},
            {"riverway", new List<string>(){"#427B1D"}},
            {"back of hill", new List<string>(){"#427B1D"}},
            {"heath st platformgreen line e", new List<string>(){"#427B1D"}},
           
            {"oak groveorange line" , new List<string>(){"#E87200"}},
            {"malden", new List<string>(){"#E87200"}},
            {"wellington", new List<string>(){"#E87200"}},
            {"sullivan", new List<string>(){"#E87200"}},
            {"community college", new List<string>(){"#E87200"}},
            {"north", new List<string>(){"#E87200"}},
            {"haymarket", new List<string>(){"#E87200"}},
            {"state st orange line to forest hills", new List<string>(){"#E87200"}},
            {"downtown crossingto forest hills", new List<string>(){"#E87200"}},
            {"chinatown", new List<string>(){"#E87200"}},
            {"ne medical ctr", new List<string>(){"#E87200"}},
            {"back bay", new List<string>(){"#E87200"}},
            {"massachusetts ave sta", new List<string>(){"#E87200"}},
            {"ruggles sta", new List<string>(){"#E87200"}},
            {"roxbury xng", new List<string>(){"#E87200"}},
            {"jackson sq", new List<string>(){"#E87200"}},
            {"stoneybrook", new List<string>(){"#E87200"}},
            {"green street", new List<string>(){"#E87200"}},
            {"forest hills orange line", new List<string>(){"#E87200"}},
            {"green st", new List<string>(){"#E87200"}},
            {"jackson sq orange line", new List<string>(){"#E87200"}},
            {"back bay sta", new List<string>(){"#E87200"}},
            {"downtown crossingto oak grove", new List<string>(){"#E87200"}},
            {"state stto oak grove", new List<string>(){"#E87200"}},

            {"ashmont red line" , new List<string>(){"#E12D27"}},
            {"shawmut", new List<string>(){"#E12D27"}},
            {"fields corner", new List<string>(){"#E12D27"}},
            {"savin hill", new List<string>(){"#E12D27"}},
            {"jfk/umass ashmont line", new List<string>(){"#E12D27"}},
            {"andrew sq", new List<string>(){"#E12D27"}},
            {"broadway", new List<string>(){"#E12D27"}},
            {"south", new List<string>(){"#E12D27"}},
            {"downtown crossingto alewife", new List<string>(){"#E12D27"}},
            {"park stto alewife", new List<string>(){"#E12D27"}},
            {"charles/mgh", new List<string>(){"#E12D27"}},
            {"kendall/mit", new List<string>(){"#E12D27"}},
            {"central sq", new List<string>(){"#E12D27"}},
            {"harvard", new List<string>(){"#E12D27"}},
            {"porter sq", new List<string>(){"#E12D27"}},
            {"davis square", new List<string>(){"#E12D27"}},
            {"alewife red line", new List<string>(){"#E12D27"}},
            {"davis sq", new List<string>(){"#E12D27"}},
            {"park stto ashmont/braintree", new List<string>(){"#E12D27"}},
            {"downtown crossingto ashmont/braintree", new List<string>(){"#E12D27"}},
            {"jfk/umass ashmont", new List<string>(){"#E12D27"}},
            {"ashmontred line", new List<string>(){"#E12D27"}},
            {"braintree red line platform", new List<string>(){"#E12D27"}},
            {"quincy adams", new List<string>(){"#E12D27"}},
            {"quincy center", new List<string>(){"#E12D27"}},
            {"wollaston red line", new List<string>(){"#E12D27"}},
            {"no quincy", new List<string>(){"#E12D27"}},
            {"jkf/umass braintree", new List<string>(){"#E12D27"}},
            {"jfk/umass braintree", new List<string>(){"#E12D27"}},
            {"no quincy staion", new List<string>(){"#E12D27"}},
            {"wollaston", new List<string>(){"#E12D27"}},
            
            {"wonderland blue line" , new List<string>(){"#2F5DA6"}},
            {"revere beach", new List<string>(){"#2F5DA6"}},
            {"beachmont", new List<string>(){"#2F5DA6"}},
            {"suffolk downs", new List<string>(){"#2F5DA6"}},
            {"orient heigts", new List<string>(){"#2F5DA6"}},
            {"wood island", new List<string>(){"#2F5DA6"}},
            {"airportblue line", new List<string>(){"#2F5DA6"}},
            {"maverick", new List<string>(){"#2F5DA6"}},
            {"aquarium", new List<string>(){"#2F5DA6"}},
            {"state stto bowdoin", new List<string>(){"#2F5DA6"}},
            {"government centerto bowdoin staion", new List<string>(){"#2F5DA6"}},
            {"government ctrto wonderland", new List<string>(){"#2F5DA6"}},
            {"state stblue line eastbound", new List<string>(){"#2F5DA6"}},
            {"airport", new List<string>(){"#2F5DA6"}},
            {"bowdoin blue line", new List<string>(){"#2F5DA6"}},

        };


        /// <summary>
        /// Returns the color list stored for stopName, or a new empty list if the name is not a
        /// key. The match uses the dictionary's default comparer, which is ordinal and
        /// case-sensitive, and the key is not trimmed or lowercased here. The caller must therefore
        /// pass the name in the same lowercase, concatenated form the table uses. For example,
        /// "malden" returns a list holding "#E87200", but "Malden" or "malden " returns an empty
        /// list. A null stopName makes the dictionary throw ArgumentNullException instead of
        /// returning an empty list.
        /// </summary>
        public static List<string> GetStopColors(string stopName)
        {
            // ContainsKey followed by the indexer hashes the key twice; TryGetValue would do it
            // once with the same result. A hit returns the very list object stored in the table,
            // not a copy. Anything a caller adds to or removes from that list stays in the table
            // and shows up in every later lookup of the same stop, so callers should treat the
            // result as read-only.
            if(stopColorLookup.ContainsKey(stopName))
                return stopColorLookup[stopName];
            
            // A fresh list is made on each miss, so callers can count on a non-null result and
            // check Count == 0 to spot a stop with no known color. Changes to this list never
            // reach the table.
            return new List<string>();
        }
    }

}
