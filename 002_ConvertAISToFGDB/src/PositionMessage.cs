/*
 * Holds one position report as plain public values: location, MMSI number, speed, course, turn
 * rate, heading, status, time and receiver.
 */
using System;
using AISWrapper;

namespace ConvertAISToFGDB
{
    public struct PositionMessage
    {
        public double Longitude;
        public double Latitude;
        public int MMSI;
        public double SOG;
        public double COG;
        public double ROT;
        public int Heading;
        public int Status;
        public DateTime MessageTime;
        public string ReceiverType;
        public string ReceiverID;
    };
}
