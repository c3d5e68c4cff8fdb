/*
 * Holds longitude/latitude rectangles tagged with zone numbers and answers which zone a point
 * falls in. AddArea appends a rectangle, and GetUTMZone scans the rectangles in insertion order.
 */
using System.Collections.Generic;

namespace AISFilter
{
    public class Areas
    {
        #region Data
        private List<Area> m_pAreas = new List<Area>();
        #endregion

        #region Methods

        public void AddArea(int iZoneID, double dWest, double dSouth, double dEast, double dNorth)
        {
            Area pArea = new Area();
            pArea.ZoneID = iZoneID;
            pArea.West = dWest;
            pArea.South = dSouth;
            pArea.East = dEast;
            pArea.North = dNorth;
            m_pAreas.Add(pArea);
        }

        /// <summary>
        /// Bounds are inclusive, so a point on a shared edge such as longitude -120 matches
        /// whichever of zones 10 and 11 was added first. The result is -1 when no rectangle
        /// matches.
        /// </summary>
        public int GetUTMZone(double dLon, double dLat)
        {
            int iZone = -1;
            foreach (Area pArea in m_pAreas)
            {
                if (dLon >= pArea.West && dLon <= pArea.East && dLat >= pArea.South && dLat <= pArea.North)
                {
                    iZone = pArea.ZoneID;
                    break;
                }
            }
            return iZone;
        }

        #endregion

        #region Structures

        private struct Area
        {
            public int ZoneID;
            public double West;
            public double South;
            public double East;
            public double North;
        }

        #endregion
    }
}
