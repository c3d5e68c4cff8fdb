/*
 * Tests write a log.txt into a temp folder and run AISParser.FilterData with zone numbers, as
 * Program.Main does. They then read the per-zone files named from the output base name, as
 * day1_Zone_10.txt. They check which messages reach each zone, and that untimed positions, voyages
 * from unseen vessels, cut-off type 5 messages and repeated base stations are dropped. They also
 * check how overlapping zone boxes resolve and what Main prints with too few arguments.
 */
using System;
using System.IO;
using AISFilter;
using Xunit;

namespace AISTools.Tests
{
    public class FilterTests
    {
        /// <summary>Writes the lines as log.txt and filters it as Program.Main does.</summary>
        private static string Filter(string zones, params string[] lines)
        {
            string folder = Logs.NewFolder();
            File.WriteAllLines(Path.Combine(folder, "log.txt"), lines);
            AISParser parser = new AISParser();
            parser.InputDirectory = folder;
            parser.Pattern = "*.txt";
            // OutputDirectory is a file path. Output files take its base name plus _Zone_ and the
            // zone number, so the out folder must exist first.
            parser.OutputDirectory = Path.Combine(folder, "out", "day1.txt");
            parser.Interval = 60;
            parser.Zones = zones;
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            Assert.True(parser.FilterData());
            return Path.Combine(folder, "out", "day1_Zone_");
        }

        [Fact]
        public void FilterCopiesEachMessageToItsZoneFiles()
        {
            string[] log =
            {
                Logs.Received(Logs.Seattle, 1325376000),
                Logs.Tagged(Logs.Star, 1325376060),
                Logs.Received(Logs.SanDiego, 1325376100),
                Logs.Base,
                Logs.Received(Logs.VoyageSeattle, 1325376200),
                Logs.Received(Logs.VoyagePart2, 1325376200),
                Logs.StaticB,
                Logs.Received(Logs.ClassB, 1325376300),
                "$GPGGA,unrelated"
            };
            string output = Filter("10,11", log);

            // Zone 10 gets both position styles, the base station, the type 24 and the class B
            // report. The two type 5 sentences come out joined on one line, log[4] followed by
            // log[5]. The $GPGGA line is dropped, and the type 24 also lands in zone 11.
            Assert.Equal(new[] { log[0], log[1], log[3], log[4] + Logs.VoyagePart2 + ",s25007,d-095,T44.54929893,x1452,r003669945,1325376200", log[6], log[7] },
                File.ReadAllLines(output + "10.txt"));
            Assert.Equal(new[] { log[2], log[6] }, File.ReadAllLines(output + "11.txt"));
        }

        [Fact]
        public void PositionWithoutAnyTimeIsDropped()
        {
            // A position with no receive time, a tag time of 0, or a tag time of 99999999999
            // seconds is dropped, leaving the zone file empty.
            string output = Filter("10", Logs.Star, Logs.Tagged(Logs.Seattle, 0), Logs.Tagged(Logs.Seattle, 99999999999));
            Assert.Empty(File.ReadAllLines(output + "10.txt"));
        }

        [Fact]
        public void VoyageGoesOnlyToZonesWhereTheVesselWasSeen()
        {
            // The first type 5 comes before any position of its vessel and is dropped. The second,
            // after the vessel is seen in zone 10, goes there alone, both sentences on one line.
            // Zone 11's file is still created, but it stays empty.
            string output = Filter("10,11",
                Logs.VoyageSeattle, Logs.VoyagePart2,
                Logs.Received(Logs.Star, 1325376000),
                Logs.VoyageSeattle, Logs.VoyagePart2);
            Assert.Equal(new[] { Logs.Received(Logs.Star, 1325376000), Logs.VoyageSeattle + Logs.VoyagePart2 },
                File.ReadAllLines(output + "10.txt"));
            Assert.Empty(File.ReadAllLines(output + "11.txt"));
        }

        [Fact]
        public void TypeFiveCutOffAtTheEndOfAFileIsDropped()
        {
            // A first sentence of a two-sentence message with nothing after it at the end of the
            // file produces no line.
            string output = Filter("10", Logs.Received(Logs.Star, 1325376000), Logs.VoyageSeattle);
            Assert.Equal(new[] { Logs.Received(Logs.Star, 1325376000) }, File.ReadAllLines(output + "10.txt"));
        }

        [Fact]
        public void BaseStationIsWrittenOncePerZone()
        {
            // The untagged and tagged copies of the same base station give one line, the first one
            // seen.
            string output = Filter("10", Logs.Base, Logs.Tagged(Logs.Base, 1325376000));
            Assert.Equal(new[] { Logs.Base }, File.ReadAllLines(output + "10.txt"));
        }

        [Fact]
        public void SharedEdgeGoesToTheBoxAddedFirst()
        {
            // The boxes share the edge at longitude -174, and box 2, added first, wins it. -175
            // lies only in box 1, and -160 in neither, which gives -1.
            Areas areas = new Areas();
            areas.AddArea(2, -174, -90, -168, 90);
            areas.AddArea(1, -180, -90, -174, 90);
            Assert.Equal(2, areas.GetUTMZone(-174, 10));
            Assert.Equal(1, areas.GetUTMZone(-175, 10));
            Assert.Equal(-1, areas.GetUTMZone(-160, 10));
        }

        [Fact]
        public void FewerThanFiveArgumentsPrintsUsage()
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Main is reached through the assembly entry point with four arguments. Console
                // output is captured and restored in finally.
                typeof(AISParser).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "in", "*.txt", "out", "60" } });
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.StartsWith("Usage: AISFilter.exe InputDirectory Pattern", output.ToString());
        }
    }
}
