using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///  An interface that provides ArcGIS specific spacial coordinate conversions.
    /// </summary>
    public interface ISpatialConverter
    {
        IPoint PixelToMapPoint(int x, int y);

        /// <summary>
        /// Returns whole pixels, so a round trip through PixelToMapPoint loses any sub-pixel
        /// precision.
        /// </summary>
        Coord2D<int> MapPointToPixel(IPoint mapPoint);

        IPoint MapPointToLatLong(IPoint mapPoint);

        IPoint LatLongToMapPoint(double latitude, double longitude, double elevation, ILayer layer);
    }
}
