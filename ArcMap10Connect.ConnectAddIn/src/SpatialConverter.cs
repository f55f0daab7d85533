/*
 * Converts between screen pixels, coordinates in the active map view's spatial reference, and WGS
 * 1984 latitude and longitude, using the view's display transformation and ArcObjects projection.
 * Each call reads ArcMap's current active view, so results follow the present pan and zoom.
 */
using System;
using ArcMap10Connect.ConnectAddIn.Properties;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System.Windows.Forms;

namespace ArcMap10Connect.ConnectAddIn
{
    public class SpatialConverter : ISpatialConverter
    {
        public IPoint PixelToMapPoint(int x, int y)
        {
            var activeView = ArcMap.Document.ActiveView;

            IPoint mapPoint = activeView.ScreenDisplay.DisplayTransformation.ToMapPoint(x, y);
            // A NaN Z is replaced by 0 so callers always get a numeric elevation.
            if (double.IsNaN(mapPoint.Z))
            {
                mapPoint.Z = 0D;
            }

            return mapPoint;
        }

        public Coord2D<int> MapPointToPixel(IPoint mapPoint)
        {
            var activeView = ArcMap.Document.ActiveView;

            int x;
            int y;

            activeView.ScreenDisplay.DisplayTransformation.FromMapPoint(mapPoint, out x, out y);

            return new Coord2D<int> { X = x, Y = y };
        }

        /// <summary>
        /// Works on the caller's point: its Z, spatial reference and coordinates are changed in
        /// place and the same instance is returned, with X as longitude and Y as latitude. Null
        /// comes back, after a message, when neither the point nor the view has a known reference.
        /// </summary>
        public IPoint MapPointToLatLong(IPoint mapPoint)
        {
            var activeView = ArcMap.Document.ActiveView;

            if (double.IsNaN(mapPoint.Z))
            {
                mapPoint.Z = 0D;
            }

            if (String.Compare(mapPoint.SpatialReference.Name, "Unknown", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A point mapped from pixel (0, 0) carries the display's spatial reference, which
                // is borrowed for the untagged point.
                IPoint viewPoint = activeView.ScreenDisplay.DisplayTransformation.ToMapPoint(0, 0);
                mapPoint.SpatialReference = viewPoint.SpatialReference;
            }

            if (String.Compare(mapPoint.SpatialReference.Name, "Unknown", StringComparison.OrdinalIgnoreCase) == 0)
            {
                MessageBox.Show(Resources.UnknownCoordinateSystem, "", MessageBoxButtons.OK);
                return null;
            }

            Type factoryType = Type.GetTypeFromProgID("esriGeometry.SpatialReferenceEnvironment");
            ISpatialReferenceFactory spatialRefFact = (ISpatialReferenceFactory)Activator.CreateInstance(factoryType);
            IGeographicCoordinateSystem geogcs = spatialRefFact.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);

            mapPoint.Project(geogcs);

            return mapPoint;
        }

        public IPoint LatLongToMapPoint(double latitude, double longitude, double elevation, ILayer layer)
        {
            var activeView = ArcMap.Document.ActiveView;

            // Pixel (0, 0) is used only to obtain a point object tagged with the map's reference;
            // its coordinates are overwritten.
            IPoint point = activeView.ScreenDisplay.DisplayTransformation.ToMapPoint(0, 0);
            point.X = longitude;
            point.Y = latitude;
            point.Z = elevation;

            Type factoryType = Type.GetTypeFromProgID("esriGeometry.SpatialReferenceEnvironment");
            ISpatialReferenceFactory spatialRefFact = (ISpatialReferenceFactory) Activator.CreateInstance(factoryType);

            IGeographicCoordinateSystem geogcs = spatialRefFact.CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            // Projecting converts the placeholder into WGS 1984, and the coordinates are then
            // reset so the point holds the given longitude and latitude in that system; latitude
            // 40, longitude -105 gives X = -105, Y = 40.
            point.Project(geogcs);
            point.X = longitude;
            point.Y = latitude;
            // A layer that is no dataset, or has no reference, falls back to the map's reference.
            ISpatialReference layerReference = GetSpatialReferenceFromDataset(layer as IDataset);
            // If projection throws, the error is dropped and the point is returned still in WGS
            // 1984.
            try
            {
                if (layerReference != null)
                {
                    point.Project(layerReference);
                }
                else
                {
                    point.Project(activeView.ScreenDisplay.DisplayTransformation.SpatialReference);
                }
            }
            catch (Exception)
            {
            }

            return point;
        }

        private ISpatialReference GetSpatialReferenceFromDataset(IDataset dataset)
        {
            IGeoDataset geoDataset = dataset as IGeoDataset;
            if (geoDataset != null)
            {
                return geoDataset.SpatialReference;
            }
            return null;
        }
    }
}
