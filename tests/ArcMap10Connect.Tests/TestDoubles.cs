using System;
using System.Linq;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;
using ESRI.ArcGIS.Carto;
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
}
