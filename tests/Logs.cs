using System;
using System.IO;
using Xunit;

// The add-in keeps its application and the scramble setting in static fields, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AISTools.Tests
{
    /// <summary>Sentences from shared/ais-samples.txt and a temp folder to write logs into.</summary>
    static class Logs
    {
        // type 1, MMSI 477553000 at -122.345833, 47.582833 (zone 10)
        public const string Seattle = "!AIVDM,1,1,,B,177KQJ5000G?tO`K>RA1wUbN0TKH,0*5C";
        // type 1, MMSI 366123456 at -123.5, 47.25 (zone 10)
        public const string Star = "!AIVDM,1,1,,A,15M:Ih001sG:bG0K2F<1j1Ht0000,0*0B";
        // type 3, MMSI 367000001 at -117.25, 32.7 (zone 11)
        public const string SanDiego = "!AIVDM,1,1,,A,35MwqhE01sGWAJPBeP`1j1Ht0000,0*3E";
        // type 18, MMSI 338000002 at -122, 37.8 (zone 10)
        public const string ClassB = "!AIVDM,1,1,,A,B52EpPP0<UlHM05J4L0p@eg00000,1*62";
        // type 4, base station 3669945 at -122.4, 37.8, 2012-01-01 00:00:05 (zone 10)
        public const string Base = "!AIVDM,1,1,,A,403OwfAuh@P05G?d`0E`Ah700000,0*41";
        // type 5 of MMSI 366123456 in two sentences: to SEATTLE, ETA 03-15 12:30
        public const string VoyageSeattle = "!AIVDM,2,1,1,A,55M:Ih02;=`1L@?7;?A04<THT>1=@58000000016<PD:<4odN>Di@E531@00,0*50";
        // the same vessel to PORTLAND, ETA 03-20 08:00, and to TACOMA, ETA 04-02 06:00
        public const string VoyagePortland = "!AIVDM,2,1,1,A,55M:Ih02;=`1L@?7;?A04<THT>1=@58000000016<PD:<4r80>D3lU30CQ00,0*6F";
        public const string VoyageTacoma = "!AIVDM,2,1,1,A,55M:Ih02;=`1L@?7;?A04<THT>1=@58000000016<PD:<5160>E0@kk@@000,0*79";
        public const string VoyagePart2 = "!AIVDM,2,2,1,A,00000000000,2*25";
        // type 24, MMSI 338000002
        public const string StaticB = "!AIVDM,1,1,,A,H52EpPQ<D6098DE`D0000000000,2*05";

        /// <summary>Receiver fields after the checksum, ending in the receive time.</summary>
        public static string Received(string sentence, long seconds)
        {
            return sentence + ",s25007,d-095,T44.54929893,x1452,r003669945," + seconds;
        }

        /// <summary>A tag block before the sentence carrying the station and the time.</summary>
        public static string Tagged(string sentence, long seconds)
        {
            return "\\s:r003669946,c:" + seconds + "*00\\" + sentence;
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "aistools-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
