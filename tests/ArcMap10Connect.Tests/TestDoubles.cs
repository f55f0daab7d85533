using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ArcMap10Connect.Tests
{
    /// <summary>
    /// SpatialConverter with the lat/long conversion, which needs COM, done for the stand-in's
    /// map, whose coordinates are WGS 1984 degrees already.
    /// </summary>
    internal class GeographicConverter : ISpatialConverter
    {
        private readonly SpatialConverter _converter = new SpatialConverter();

        public IPoint PixelToMapPoint(int x, int y) => _converter.PixelToMapPoint(x, y);
        public Coord2D<int> MapPointToPixel(IPoint mapPoint) => _converter.MapPointToPixel(mapPoint);
        public IPoint MapPointToLatLong(IPoint mapPoint) => mapPoint;

        public IPoint LatLongToMapPoint(double latitude, double longitude, double elevation, ILayer layer)
        {
            var point = new PointClass { Z = elevation };
            point.PutCoords(longitude, latitude);
            return point;
        }
    }

    /// <summary>The update server, answered by a function of the URL asked for.</summary>
    internal class HttpDouble : IHttpWrapper
    {
        private readonly Func<string, string> _answer;
        public HttpDouble(Func<string, string> answer) => _answer = answer;
        public string Get(string url) => _answer(url);
    }

    /// <summary>Sets the thread's culture until disposed.</summary>
    internal sealed class CultureScope : IDisposable
    {
        private readonly CultureInfo _previous = CultureInfo.CurrentCulture;
        public CultureScope(string name) => CultureInfo.CurrentCulture = new CultureInfo(name);
        public void Dispose() => CultureInfo.CurrentCulture = _previous;
    }

    internal static class Dialogs
    {
        /// <summary>
        /// Runs the action on the form of type T once it shows, from within its modal loop, as a
        /// user would; disposing the result stops waiting.
        /// </summary>
        public static IDisposable WhenShown<T>(Action<T> action) where T : Form
        {
            var timer = new Timer { Interval = 20 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                action(form);
            };
            timer.Start();
            return timer;
        }
    }

    /// <summary>
    /// A feature layer whose features, all selected, have the given shapes, made anew for each
    /// search, drawn with the given symbol (none: no renderer).
    /// </summary>
    internal class FeatureLayer : IGeoFeatureLayer, IFeatureSelection, ISelectionSet
    {
        private readonly Func<IGeometry>[] _shapes;

        public FeatureLayer(string dataSourceType, ISymbol symbol, params Func<IGeometry>[] shapes)
        {
            DataSourceType = dataSourceType;
            Renderer = symbol == null ? null : new SimpleRenderer { Symbol = symbol };
            _shapes = shapes;
        }

        public bool Visible { get; set; } = true;
        public string DataSourceType { get; }
        public IFeatureRenderer Renderer { get; set; }
        public ISelectionSet SelectionSet => this;
        public IFeatureCursor Search(IQueryFilter queryFilter, bool recycling) => new Cursor(_shapes);
        public void Search(IQueryFilter queryFilter, bool recycling, out ICursor cursor) => cursor = new Cursor(_shapes);

        public static IPolygon Polygon(params double[] xy) => Collection(new PolygonClass(), xy);
        public static IPolyline Polyline(params double[] xy) => Collection(new PolylineClass(), xy);

        private static T Collection<T>(T collection, double[] xy) where T : IPointCollection
        {
            for (int i = 0; i < xy.Length; i += 2)
            {
                var point = new PointClass();
                point.PutCoords(xy[i], xy[i + 1]);
                collection.AddPoint(point);
            }
            return collection;
        }

        private class Cursor : IFeatureCursor, ICursor
        {
            private readonly Func<IGeometry>[] _shapes;
            private int _next;
            public Cursor(Func<IGeometry>[] shapes) => _shapes = shapes;
            public IFeature NextFeature() => _next < _shapes.Length ? new Feature { Shape = _shapes[_next++]() } : null;
        }

        private class Feature : IFeature
        {
            public IGeometry Shape { get; set; }
        }

        private class SimpleRenderer : ISimpleRenderer
        {
            public ISymbol Symbol { get; set; }
        }
    }

    /// <summary>A layer whose data source cannot be searched.</summary>
    internal class UnsearchableLayer : FeatureLayer, IFeatureLayer
    {
        public UnsearchableLayer() : base("Unsupported Feature Class", null) { }
        IFeatureCursor IFeatureLayer.Search(IQueryFilter queryFilter, bool recycling) => throw new NotSupportedException();
    }

    /// <summary>A colour as ArcMap gives it: red in the low byte.</summary>
    internal class RgbColor : IColor
    {
        public RgbColor(byte red, byte green, byte blue) => RGB = red | green << 8 | blue << 16;
        public int RGB { get; set; }
    }

    internal class LineSymbol : ILineSymbol
    {
        public IColor Color { get; set; }
        public double Width { get; set; }
    }

    internal class FillSymbol : IFillSymbol
    {
        public IColor Color { get; set; }
        public ILineSymbol Outline { get; set; }
    }
}
