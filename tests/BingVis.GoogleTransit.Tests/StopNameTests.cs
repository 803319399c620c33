/*
 * Checks the static name helpers that normalize fare and schedule stop names so the two can be
 * matched, look up fare stops and line colors, and round times down to the quarter hour, half hour
 * and whole hour.
 */
using System;
using BingVis.Common;
using Xunit;

namespace BingVis.GoogleTransit.Tests
{
    public class StopNameTests
    {
        [Fact]
        public void FareAndScheduleNamesAreStandardized()
        {
            // Quotes and spaces are trimmed, the text is lowercased and "Street" becomes "st.".
            Assert.Equal("park st.", FareStopLookup.GetStopName(" \"Park Street\" "));
            // An underscore in the name comes back as a comma.
            Assert.Equal("harvard sq, cambridge", FareStopLookup.GetStopName("Harvard Sq_ Cambridge"));
            Assert.Equal("alewife", FareStopLookup.GetStopName("Alewife"));
            Assert.True(FareStopLookup.CompareStopNames("Park Street", "PARK ST."));
            Assert.False(FareStopLookup.CompareStopNames("Park Street", "Harvard"));

            // The schedule lookup drops "Station" and a trailing " - Inbound", leaving the bare
            // lowercase name.
            Assert.Equal("north", StopNameLookup.GetStopName("North Station - Inbound"));
            Assert.Equal("jfk/umass", StopNameLookup.GetStopName("JFK/UMass Station"));
            Assert.True(StopNameLookup.CompareStopNames("Harvard Station", "harvard"));
        }

        [Fact]
        public void FareStopsAndStopColorsAreFound()
        {
            Assert.True(StopsWithFares.IsFareStop("Park Street Station"));
            Assert.True(StopsWithFares.IsFareStop("Park St."));
            Assert.False(StopsWithFares.IsFareStop("Eliot"));

            // Color keys are lowercase names: "haymarket" alone gives orange, "haymarket" followed
            // by "green line" gives green, and the capitalized "Harvard" finds nothing.
            Assert.Equal(new[] { "#E12D27" }, StopColorLookup.GetStopColors("harvard"));
            Assert.Equal(new[] { "#427B1D" }, StopColorLookup.GetStopColors("haymarketgreen line"));
            Assert.Equal(new[] { "#E87200" }, StopColorLookup.GetStopColors("haymarket"));
            Assert.Empty(StopColorLookup.GetStopColors("Harvard"));
        }

        [Fact]
        public void TimesRoundDownToTheirQuarterHalfAndWholeHour()
        {
            // 10:37:42.5 rounds down to 10:30 for both the quarter and the half hour, and to 10:00
            // for the hour.
            var time = new DateTime(2009, 8, 12, 10, 37, 42, 500);

            Assert.Equal(new DateTime(2009, 8, 12, 10, 30, 0), time.GetQuarterHour());
            // Eight minutes later is 10:45:42.5, so the quarter becomes 10:45. Ten minutes earlier
            // is 10:27:42.5, which is below the half hour, so the half hour becomes 10:00.
            Assert.Equal(new DateTime(2009, 8, 12, 10, 45, 0), time.AddMinutes(8).GetQuarterHour());
            Assert.Equal(new DateTime(2009, 8, 12, 10, 30, 0), time.GetHalfHour());
            Assert.Equal(new DateTime(2009, 8, 12, 10, 0, 0), time.AddMinutes(-10).GetHalfHour());
            Assert.Equal(new DateTime(2009, 8, 12, 10, 0, 0), time.GetHour());
        }
    }
}
