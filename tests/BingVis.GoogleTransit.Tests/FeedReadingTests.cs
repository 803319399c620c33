/*
 * Tests of GTFS feed reading. A folder loads as one file per entry, and every pass over a file's
 * lines starts again at its first line without leaving it open. CSVParser maps fields by header
 * name and by position, keeps quoted commas as underscores and throws when a line's field count
 * differs from the header's.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace BingVis.GoogleTransit.Tests
{
    public class FeedReadingTests
    {
        [Fact]
        public void ParseFilesReadsEveryFileOfTheFolder()
        {
            var dir = TestData.NewFolder();
            TestData.Write(dir, "stops.txt", "stop_id,stop_name", "70061,Alewife");
            TestData.Write(dir, "routes.txt", "route_id", "Red");

            var files = new PackageLoader().ParseFiles(new DirectoryFileLoader(dir));

            // Names are sorted before comparing because the order in which the folder is read is
            // not fixed.
            Assert.Equal(new[] { "routes.txt", "stops.txt" }, files.Select(f => f.FileName).OrderBy(n => n));
            Assert.Equal(new[] { "stop_id,stop_name", "70061,Alewife" }, files.Single(f => f.FileName == "stops.txt").Lines);
        }

        [Fact]
        public void EveryPassOverAFileStartsAtItsFirstLine()
        {
            var file = TestData.FileOf("stops.txt", "stop_id", "1", "2");

            Assert.Equal("stop_id", file.Lines.First());
            Assert.Equal(new[] { "stop_id", "1", "2" }, file.Lines);
            Assert.Equal(new[] { "stop_id", "1", "2" }, file.Lines);
            // No pass leaves the file open, so it can then be opened for writing alone.
            using (File.Open(file.FullPath, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        }

        [Fact]
        public void LinesAreReadByHeaderNameAndByPosition()
        {
            // The header's " stop_name" carries a leading space, yet line["stop_name"] finds it
            // below.
            var parser = new CSVParser("stop_id, stop_name,stop_desc", true);

            var line = parser.ParseLine("70061,Alewife,");

            Assert.Equal("Alewife", line["stop_name"]);
            Assert.Equal("70061", line[0]);
            Assert.Equal("", line["stop_desc"]);
            // Both a name missing from the header and a position past the last field give "".
            Assert.Equal("", line["zone_id"]);
            Assert.Equal("", line[7]);
            Assert.Equal(new[] { "70061", "Alewife", "" }, line.Values);

            // Without a header, fields are keyed by their position as text, so "1" names the
            // second field.
            var noHeader = new CSVParser("", false).ParseLine("park st.,a|1,b|2");
            Assert.Equal("a|1", noHeader["1"]);
            Assert.Equal(new[] { "park st.", "a|1", "b|2" }, noHeader.Values);
        }

        [Fact]
        public void QuotedCommaIsKeptAsUnderscoreAndAWrongCountThrows()
        {
            var parser = new CSVParser("stop_id,stop_name,stop_desc", true);

            var line = parser.ParseLine("1,\"Harvard Sq, Cambridge, MA\",x");

            // The quotes around a field are kept, and each comma inside them becomes an
            // underscore.
            Assert.Equal("\"Harvard Sq_ Cambridge_ MA\"", line["stop_name"]);
            Assert.Equal("x", line[2]);
            Assert.Equal(new[] { "\"1\"", "Harvard", "\"x_ y\"" }, parser.ParseLine("\"1\",Harvard,\"x, y\"").Values);
            // Two fields against a three-name header throw, and so does an empty line.
            Assert.Throws<ArgumentException>(() => parser.ParseLine("1,Harvard"));
            Assert.Throws<ArgumentException>(() => parser.ParseLine(""));
        }
    }
}
