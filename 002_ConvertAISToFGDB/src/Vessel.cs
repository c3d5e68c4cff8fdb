/*
 * Pairs a vessel's MMSI, kept as a string, with its name.
 */
namespace ConvertAISToFGDB
{
    public struct Vessel
    {
        public string MMSI;
        public string VesselName;
    }
}
