// Stand-in for ESRI.ArcGIS.Geometry: points that keep their coordinates and spatial reference, and
// the spatial reference environment that makes WGS 1984.
using System;

namespace ESRI.ArcGIS.Geometry
{
    /// <summary>
    /// Only WGS 1984 is accepted; any other code throws ArgumentException, whereas the ArcObjects
    /// spatial reference environment creates many predefined geographic coordinate systems. The
    /// returned system is an empty object with no name, datum or units.
    /// </summary>
    public enum esriGeometryType
    {
        esriGeometryPoint = 1
    }

    public enum esriSRGeoCSType
    {
        esriSRGeoCS_WGS1984 = 4326
    }

    public interface ISpatialReference
    {
        void SetDomain(double XMin, double XMax, double YMin, double YMax);
        void SetFalseOriginAndUnits(double falseX, double falseY, double xyUnits);
    }

    public interface IGeographicCoordinateSystem : ISpatialReference
    {
    }

    public interface IGeometry
    {
        ISpatialReference SpatialReference { get; set; }
    }

    public interface IPoint : IGeometry
    {
        double X { get; }
        double Y { get; }
        void PutCoords(double X, double Y);
    }

    public class PointClass : IPoint
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public ISpatialReference SpatialReference { get; set; }

        public void PutCoords(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
        }
    }

    public class UnknownCoordinateSystemClass : ISpatialReference
    {
        private double XMin, XMax, YMin, YMax;
        private double FalseX, FalseY, XYUnits;

        public void SetDomain(double XMin, double XMax, double YMin, double YMax)
        {
            this.XMin = XMin;
            this.XMax = XMax;
            this.YMin = YMin;
            this.YMax = YMax;
        }

        public void SetFalseOriginAndUnits(double falseX, double falseY, double xyUnits)
        {
            FalseX = falseX;
            FalseY = falseY;
            XYUnits = xyUnits;
        }
    }

    public class GeographicCoordinateSystemClass : UnknownCoordinateSystemClass, IGeographicCoordinateSystem
    {
    }

    public interface ISpatialReferenceFactory
    {
        IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType);
    }

    public class SpatialReferenceEnvironmentClass : ISpatialReferenceFactory
    {
        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType)
        {
            if (gcsType != (int)esriSRGeoCSType.esriSRGeoCS_WGS1984)
                throw new ArgumentException("Unknown geographic coordinate system " + gcsType);
            return new GeographicCoordinateSystemClass();
        }
    }
}
