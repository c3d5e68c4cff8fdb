/*
 * Tests write AIS log lines as day1.txt in a fresh temp folder and run
 * Utilities.ImportParser2Geodatabase on it as the Import button does. They then read back the
 * tab-separated table files written under day1.gdb. They check the rows of each table, how voyages
 * split when the destination changes, an ETA that is not available, and whether a scrambled MMSI
 * still joins points, voyages and vessels.
 */
using System.IO;
using System.Linq;
using ArcMapStandIn;
using ConvertAISToFGDB;
using Xunit;

namespace AISTools.Tests
{
    public class ConvertTests
    {
        // the type 5 of MMSI 366123456 with an ETA that is not available (month 0, day 0, hour 24, minute 60)
        private const string VoyageNoETA = "!AIVDM,2,1,1,A,55M:Ih02;=`1L@?7;?A04<THT>1=@58000000016<PD:<40Ht>CSmj1DQ@00,0*35";

        /// <summary>Converts the lines as day1.txt the way Import does, and returns the day1.gdb folder.</summary>
        private static string Convert(MxApplication application, params string[] lines)
        {
            string folder = Logs.NewFolder();
            File.WriteAllLines(Path.Combine(folder, "day1.txt"), lines);
            Utilities.ImportParser2Geodatabase(application, folder);
            return Path.Combine(folder, "day1.gdb");
        }

        /// <summary>The rows of a table file, each a tab-separated line, header left out.</summary>
        private static string[] Rows(string gdb, string table)
        {
            // Skip(1) drops the header line, so index 0 is the row with OID 1.
            return File.ReadAllLines(Path.Combine(gdb, table + ".txt")).Skip(1).ToArray();
        }

        private static string Voyage(string voyage)
        {
            // Both sentences of the type 5 go on one log line, each with its own receiver fields
            // and the same time, 1325376200 (2012-01-01 00:03:20).
            return Logs.Received(voyage, 1325376200) + Logs.Received(Logs.VoyagePart2, 1325376200);
        }

        [Fact]
        public void ImportWritesTheGeodatabaseTables()
        {
            MxApplication application = new MxApplication();
            // Receive times are Unix seconds: 1325376000 gives 2012-01-01 00:00:00 and the tagged
            // 1325376060 gives 00:01:00. The tag block also supplies receiver 003669946 in place
            // of the trailing 003669945.
            string gdb = Convert(application,
                Logs.Received(Logs.Star, 1325376000),
                Logs.Tagged(Logs.Seattle, 1325376060),
                Logs.Base,
                Voyage(Logs.VoyageSeattle),
                Logs.StaticB);

            Assert.Equal("OID\tShape\tSOG\tCOG\tHeading\tROT\tBaseDateTime\tStatus\tVoyageID\tMMSI\tReceiverType\tReceiverID",
                File.ReadLines(Path.Combine(gdb, "Broadcast.txt")).First());
            Assert.Equal(new[]
            {
                "1\t-123.5 47.25\t12.3\t45.6\t44\t0\t2012-01-01 00:00:00\t0\t1\t366123456\tr\t003669945",
                "2\t-122.345833333333 47.5828333333333\t0\t51\t181\t0\t2012-01-01 00:01:00\t5\t2\t477553000\tr\t003669946"
            }, Rows(gdb, "Broadcast"));
            // ETA 2012-03-15 12:30 takes its year from the receive time. The voyage starts at the
            // type 5's time, 00:03:20, and with no later destination its end stays empty.
            Assert.Equal(new[] { "1\t1\tSEATTLE\t70\t57\t2012-03-15 12:30:00\t2012-01-01 00:03:20\t\t366123456" }, Rows(gdb, "Voyage"));
            Assert.Equal(new[] { "1\t366123456\t9123456\tWDC1234\tPACIFIC STAR\t70\t120\t22\t100,20,10,12" }, Rows(gdb, "Vessel"));
            Assert.Equal(new[] { "1\t3669945\t-122.4\t37.8" }, Rows(gdb, "BaseStations"));
            Assert.Equal(8, Rows(gdb, "AttributeUnits").Length);
            Assert.Equal("2\tCOG\tDegrees", Rows(gdb, "AttributeUnits")[1]);
            // The import must advance the status bar progressor.
            Assert.True(application.StatusBar.ProgressBar.Position > 0);
        }

        [Fact]
        public void DestinationChangeStartsANewVoyageAndEndsTheEarlierOne()
        {
            // The leading voyage line comes before any position of the vessel and leaves no row,
            // so SEATTLE starts at 1325376100 (00:01:40). The repeat at 1325376150 names the same
            // destination and starts nothing. PORTLAND at 1325376200 ends SEATTLE at 00:03:20 and
            // starts itself, and TACOMA does the same at 00:06:40.
            string gdb = Convert(new MxApplication(),
                Voyage(Logs.VoyageSeattle),
                Logs.Received(Logs.Star, 1325376000),
                Logs.Received(Logs.Seattle, 1325376000),
                Logs.Received(Logs.VoyageSeattle, 1325376100) + Logs.VoyagePart2,
                Logs.Received(Logs.VoyageSeattle, 1325376150) + Logs.VoyagePart2,
                Logs.Received(Logs.VoyagePortland, 1325376200) + Logs.VoyagePart2,
                Logs.Received(Logs.Star, 1325376300),
                Logs.Received(Logs.VoyageTacoma, 1325376400) + Logs.VoyagePart2);

            Assert.Equal(new[]
            {
                "1\t1\tSEATTLE\t70\t57\t2012-03-15 12:30:00\t2012-01-01 00:01:40\t2012-01-01 00:03:20\t366123456",
                "2\t3\tPORTLAND\t70\t57\t2012-03-20 08:00:00\t2012-01-01 00:03:20\t2012-01-01 00:06:40\t366123456",
                "3\t4\tTACOMA\t70\t57\t2012-04-02 06:00:00\t2012-01-01 00:06:40\t\t366123456"
            }, Rows(gdb, "Voyage"));
            // The points at 1325376000 and 1325376300 share voyage IDs 1 and 3 with SEATTLE and
            // PORTLAND. The other vessel's point takes 2, which has no Voyage row, so the voyage
            // IDs run 1, 3, 4.
            Assert.Equal(new[] { "1", "2", "3" }, Rows(gdb, "Broadcast").Select(r => r.Split('\t')[8]));
        }

        [Fact]
        public void EtaThatFormsNoDateIsLeftEmpty()
        {
            string gdb = Convert(new MxApplication(),
                Logs.Received(Logs.Star, 1325376000),
                Logs.Received(VoyageNoETA, 1325376100) + Logs.VoyagePart2);
            // An ETA of month 0, day 0, hour 24, minute 60 forms no date, so the ETA field is
            // empty while the rest of the row is kept.
            Assert.Equal(new[] { "1\t1\tNOWHERE\t70\t57\t\t2012-01-01 00:01:40\t\t366123456" }, Rows(gdb, "Voyage"));
        }

        [Fact]
        public void ScrambledMmsiStillJoinsPointsVoyageAndVessel()
        {
            string gdb;
            // The flag is static and shared, so it is reset in finally before other tests run.
            Utilities.ScrambleMMSINumbers = true;
            try
            {
                gdb = Convert(new MxApplication(), Logs.Received(Logs.Star, 1325376000), Logs.Base, Voyage(Logs.VoyageSeattle));
            }
            finally
            {
                Utilities.ScrambleMMSINumbers = false;
            }
            // A known pair: 366123456 scrambles to 366563142, the value every table must then
            // carry.
            Assert.Equal("366563142", MMSI.Scramble("366123456"));
            string[] point = Rows(gdb, "Broadcast").Single().Split('\t');
            Assert.Equal(new[] { "1", "366563142" }, new[] { point[8], point[9] });
            Assert.EndsWith("\t366563142", Rows(gdb, "Voyage").Single());
            Assert.StartsWith("1\t1\t", Rows(gdb, "Voyage").Single());
            // With scrambling on, the Vessel row keeps type and dimensions, but IMO, call sign and
            // name come out empty.
            Assert.Equal("1\t366563142\t\t\t\t70\t120\t22\t100,20,10,12", Rows(gdb, "Vessel").Single());
            // The seven-digit base station ID is scrambled too.
            Assert.StartsWith("1\t" + MMSI.Scramble("3669945") + "\t", Rows(gdb, "BaseStations").Single());
        }

        [Fact]
        public void UnscrambleGivesTheMmsiBack()
        {
            // The round trip is checked for 5-, 7-, 9-, 10-, 11- and 12-digit values.
            foreach (string mmsi in new[] { "366123456", "477553000", "338000002", "367000001", "3669945", "12345", "1073741823", "12345678901", "123456789012" })
                Assert.Equal(mmsi, MMSI.Unscramble(MMSI.Scramble(mmsi)));
            Assert.NotEqual("366123456", MMSI.Scramble("366123456"));
        }
    }
}
