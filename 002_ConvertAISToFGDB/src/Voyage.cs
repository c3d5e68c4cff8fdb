using System;
using System.Collections.Generic;

namespace ConvertAISToFGDB
{
    /// <summary>
    /// A vessel's current voyage. It is a class, so the instance kept per MMSI is updated in place.
    /// The destination starts empty, so the first destination keeps the VoyageID that the
    /// vessel's position reports already carry.
    /// </summary>
    public class Voyage
    {
        public int VoyageID;
        public string Destination = string.Empty;
        public DateTime ETA;
        public Dictionary<string, List<DateTime>> DestinationToETA = new Dictionary<string, List<DateTime>>();

        public Voyage(int voyageID)
        {
            VoyageID = voyageID;
        }
    }
}
