/*
 * Keeps the map and the image viewer centred on the same place, in both directions. Going from map
 * to image, it finds the envelope's centre, converts it and the last stored centre to pixels, and
 * sends the extension to the lat/long of the centre only when the move exceeds 25 pixels. Going
 * from image to map, it pans the focus map so the given point becomes the view's centre. Both
 * paths share the SyncInProgress flag, so a sync requested during another returns at once; both
 * log errors instead of throwing.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Math = System.Math;

namespace ArcMap10Connect.ConnectAddIn
{
    public class MapSynchronizer : IMapSynchronizer
    {
        private IJallenexExtension _extension = JallenexExtension.GetExtension();
        private ISpatialConverter _converter;

        internal ISpatialConverter Converter
        {
            // Created on first read when none was assigned; a converter set beforehand is used
            // instead.
            get { return _converter = _converter ?? new SpatialConverter(); }
            set { _converter = value; }
        }
        internal IPoint PreviousMapCenter { get; set; } 
        internal bool SyncInProgress { get; set; }

        #region IMapSynchronizer Members

        public void SyncImageToMap(IEnvelope mapEnvelope)
        {
            if (SyncInProgress)
            {
                return;
            }
            SyncInProgress = true;

            try
            {
                IPoint centerPoint = GetCenterPoint(mapEnvelope.UpperLeft, mapEnvelope.LowerRight);
                // With no stored centre, this value exceeds the threshold, so the first call
                // always moves the image.
                int panOffsetPixels = int.MaxValue;
                if (PreviousMapCenter != null)
                {
                    Coord2D<int> previousPixel = Converter.MapPointToPixel(PreviousMapCenter);
                    Coord2D<int> currentPixel = Converter.MapPointToPixel(centerPoint);
                    // The offset is the larger axis distance. For example, pixels (100,200) then
                    // (110,230) give max(10,30) = 30, which exceeds 25 and triggers the move.
                    panOffsetPixels = Math.Max(Math.Abs(previousPixel.X - currentPixel.X), Math.Abs(previousPixel.Y - currentPixel.Y));
                }
                // Replaced on every call, so the offset is measured from the last call, not from
                // the last move; a run of steps under 25 pixels never moves the image.
                PreviousMapCenter = centerPoint;
                if (panOffsetPixels > 25)
                {
                    IPoint latLong = Converter.MapPointToLatLong(centerPoint);
                    _extension.GoToLocation(latLong);
                }
            }
            catch (System.Exception e)
            {
                LoggingConfiguration.GetLogger().Error("Error panning image.", e);
            }

            // Reached after the catch as well, so an error never leaves the flag set.
            SyncInProgress = false;
        }

        public void SyncMapToImage(IPoint mapCenterPoint)
        {
            if (SyncInProgress)
            {
                return;
            }
            SyncInProgress = true;

            try
            {
                PanMap(mapCenterPoint);
            }
            catch (System.Exception e)
            {
                LoggingConfiguration.GetLogger().Error("Error panning map.", e);
            }

            SyncInProgress = false;
        }

        #endregion

        /// <summary>
        /// Takes the midpoint of the two corners; for example, (0,10) and (20,0) give (10,5).
        /// </summary>
        internal virtual IPoint GetCenterPoint(IPoint upperLeft, IPoint lowerRight)
        {
            IPoint centerPoint = upperLeft.Envelope.UpperLeft;
            centerPoint.X = (upperLeft.X + lowerRight.X) / 2;
            centerPoint.Y = (upperLeft.Y + lowerRight.Y) / 2;
            return centerPoint;
        }

        internal virtual void PanMap(IPoint mapCenterPoint)
        {
            var activeView = (IActiveView) ArcMap.Document.FocusMap;
            IScreenDisplay screenDisplay = activeView.ScreenDisplay;
            // The point is dragged to the view's centre, so the map is centred on it.
            screenDisplay.PanStart(mapCenterPoint);
            screenDisplay.PanMoveTo(GetCenterPoint(activeView.Extent.UpperLeft, activeView.Extent.LowerRight));
            // PanStop returns the resulting extent, which is assigned to the view before the
            // redraw.
            activeView.Extent = screenDisplay.PanStop();
            activeView.Refresh();
        }
    }
}
