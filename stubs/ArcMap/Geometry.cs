// Stand-in for ArcMap's geometry API (ESRI.ArcGIS.Geometry): points, envelopes and point
// collections as plain coordinates. Projecting only sets the spatial reference; nothing is
// transformed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType
    {
        esriGeometryPoint = 1,
        esriGeometryMultipoint = 2,
        esriGeometryPolyline = 3,
        esriGeometryPolygon = 4,
        esriGeometryEnvelope = 5,
        esriGeometryRing = 11,
        esriGeometryLine = 13
    }

    public enum esriSRGeoCSType
    {
        esriSRGeoCS_WGS1984 = 4326
    }

    public interface ISpatialReference
    {
        string Name { get; }
    }

    public interface IGeographicCoordinateSystem : ISpatialReference
    {
    }

    public interface ISpatialReferenceFactory
    {
        IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType);
    }

    public class UnknownCoordinateSystemClass : ISpatialReference
    {
        public string Name { get { return "Unknown"; } }
    }

    public class GeographicCoordinateSystemClass : IGeographicCoordinateSystem
    {
        public string Name { get { return "GCS_WGS_1984"; } }
    }

    public interface IGeometry
    {
        ISpatialReference SpatialReference { get; set; }
        IEnvelope Envelope { get; }
        bool IsEmpty { get; }
        esriGeometryType GeometryType { get; }
        void Project(ISpatialReference newReferenceSystem);
    }

    public interface IPoint : IGeometry
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        void PutCoords(double x, double y);
    }

    public interface IEnvelope : IGeometry
    {
        double XMin { get; }
        double YMin { get; }
        double XMax { get; }
        double YMax { get; }
        IPoint UpperLeft { get; }
        IPoint LowerRight { get; }
        void PutCoords(double xMin, double yMin, double xMax, double yMax);
        void Expand(double dx, double dy, bool asRatio);
    }

    public interface IPointCollection
    {
        int PointCount { get; }
        IPoint get_Point(int index);
        void AddPoint(IPoint point);
    }

    public interface ITopologicalOperator
    {
        void Clip(IEnvelope clipperEnvelope);
    }

    public interface IPolyline : IGeometry
    {
    }

    public interface IPolygon : IGeometry
    {
    }

    public interface IRing : IGeometry
    {
    }

    public interface IGeometryBag
    {
    }

    public interface IPolygon4 : IPolygon
    {
        IGeometryBag ExteriorRingBag { get; }
    }

    public interface IEnumGeometry
    {
        void Reset();
        IGeometry Next();
    }

    /// <summary>What every stand-in geometry shares: its spatial reference and projection.</summary>
    public abstract class GeometryBase : IGeometry
    {
        private ISpatialReference _spatialReference = new UnknownCoordinateSystemClass();

        public ISpatialReference SpatialReference
        {
            get { return _spatialReference; }
            set { _spatialReference = value ?? new UnknownCoordinateSystemClass(); }
        }

        public abstract IEnvelope Envelope { get; }
        public abstract bool IsEmpty { get; }
        public abstract esriGeometryType GeometryType { get; }

        public void Project(ISpatialReference newReferenceSystem)
        {
            SpatialReference = newReferenceSystem;
        }

        internal IEnvelope EnvelopeOf(IEnumerable<IPoint> points)
        {
            var list = points.ToList();
            var envelope = new EnvelopeClass { SpatialReference = SpatialReference };
            if (list.Count > 0)
                envelope.PutCoords(list.Min(p => p.X), list.Min(p => p.Y), list.Max(p => p.X), list.Max(p => p.Y));
            return envelope;
        }
    }

    public class PointClass : GeometryBase, IPoint, ITopologicalOperator
    {
        public PointClass()
        {
            X = Y = Z = double.NaN;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public void PutCoords(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override IEnvelope Envelope { get { return EnvelopeOf(IsEmpty ? new IPoint[0] : new IPoint[] { this }); } }
        public override bool IsEmpty { get { return double.IsNaN(X) || double.IsNaN(Y); } }
        public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPoint; } }

        public void Clip(IEnvelope clipperEnvelope)
        {
            if (!EnvelopeClass.Contains(clipperEnvelope, this))
                X = Y = double.NaN;
        }
    }

    public class EnvelopeClass : GeometryBase, IEnvelope
    {
        private bool _empty = true;

        public double XMin { get; private set; }
        public double YMin { get; private set; }
        public double XMax { get; private set; }
        public double YMax { get; private set; }

        public IPoint UpperLeft { get { return Corner(XMin, YMax); } }
        public IPoint LowerRight { get { return Corner(XMax, YMin); } }

        public void PutCoords(double xMin, double yMin, double xMax, double yMax)
        {
            XMin = xMin;
            YMin = yMin;
            XMax = xMax;
            YMax = yMax;
            _empty = false;
        }

        /// <summary>As a ratio the size is scaled about the centre; otherwise each side moves out by dx, dy.</summary>
        public void Expand(double dx, double dy, bool asRatio)
        {
            double halfX = asRatio ? (XMax - XMin) * dx / 2 : (XMax - XMin) / 2 + dx;
            double halfY = asRatio ? (YMax - YMin) * dy / 2 : (YMax - YMin) / 2 + dy;
            double centreX = (XMin + XMax) / 2;
            double centreY = (YMin + YMax) / 2;
            PutCoords(centreX - halfX, centreY - halfY, centreX + halfX, centreY + halfY);
        }

        /// <summary>
        /// In this stub the envelope returns itself, so changing the result changes this envelope;
        /// ArcObjects' Envelope property returns a copy.
        /// </summary>
        public override IEnvelope Envelope { get { return this; } }
        public override bool IsEmpty { get { return _empty; } }
        public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryEnvelope; } }

        internal static bool Contains(IEnvelope envelope, IPoint point)
        {
            return point.X >= envelope.XMin && point.X <= envelope.XMax && point.Y >= envelope.YMin && point.Y <= envelope.YMax;
        }

        private IPoint Corner(double x, double y)
        {
            var point = new PointClass { SpatialReference = SpatialReference };
            point.PutCoords(x, y);
            return point;
        }
    }

    /// <summary>A geometry made of a list of vertices: polyline, polygon and ring.</summary>
    public abstract class PointCollectionClass : GeometryBase, IPointCollection, ITopologicalOperator
    {
        private List<IPoint> _points = new List<IPoint>();

        public int PointCount { get { return _points.Count; } }

        /// <summary>
        /// In this stub the stored vertex itself is returned, so changing it moves the geometry;
        /// ArcObjects' IPointCollection returns a copy of the vertex.
        /// </summary>
        public IPoint get_Point(int index)
        {
            return _points[index];
        }

        public void AddPoint(IPoint point)
        {
            _points.Add(point);
        }

        /// <summary>Keeps the vertices that lie inside the envelope.</summary>
        public void Clip(IEnvelope clipperEnvelope)
        {
            // In this stub a segment that crosses the envelope edge is not cut, so its inside
            // vertex keeps a straight line to the next kept vertex; ArcObjects' Clip cuts segments
            // at the envelope boundary and adds new vertices there.
            _points = _points.Where(p => EnvelopeClass.Contains(clipperEnvelope, p)).ToList();
        }

        public override IEnvelope Envelope { get { return EnvelopeOf(_points); } }
        public override bool IsEmpty { get { return _points.Count == 0; } }
    }

    public class PolylineClass : PointCollectionClass, IPolyline
    {
        public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPolyline; } }
    }

    public class RingClass : PointCollectionClass, IRing
    {
        public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryRing; } }
    }

    public class PolygonClass : PointCollectionClass, IPolygon4
    {
        public override esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPolygon; } }

        /// <summary>The stand-in polygon has one exterior ring: its own vertices.</summary>
        public IGeometryBag ExteriorRingBag
        {
            get
            {
                var ring = new RingClass { SpatialReference = SpatialReference };
                for (int i = 0; i < PointCount; i++)
                    ring.AddPoint(get_Point(i));
                return new GeometryBagClass(ring);
            }
        }
    }

    public class GeometryBagClass : IGeometryBag, IEnumGeometry
    {
        private readonly IGeometry[] _geometries;
        private int _next;

        public GeometryBagClass(params IGeometry[] geometries)
        {
            _geometries = geometries;
        }

        public void Reset()
        {
            _next = 0;
        }

        public IGeometry Next()
        {
            return _next < _geometries.Length ? _geometries[_next++] : null;
        }
    }
}
