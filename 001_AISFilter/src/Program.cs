/*
 * Reads five positional arguments into an AISParser and runs its filter once; with fewer than five
 * it prints usage and exits.
 */
using System;

namespace AISFilter
{
    class Program
    {
        static void Main(string[] args)
        {
           
            if (args.Length < 5)
            {
                Console.WriteLine("Usage: AISFilter.exe InputDirectory Pattern OutputDirectory\\Filename Interval(in seconds) UTMZones(number only, comma delimited)");
                return;
            }
            AISParser pParser = new AISParser();
            pParser.InputDirectory = args[0];
            pParser.Pattern = args[1];
            pParser.OutputDirectory = args[2];
            // int.Parse throws on a non-numeric interval before filtering starts.
            pParser.Interval = int.Parse(args[3]);
            pParser.Zones = args[4];
            pParser.FilterData();
        }
    }


}
