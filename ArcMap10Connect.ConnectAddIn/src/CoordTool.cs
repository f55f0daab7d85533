/*
 * A map tool that, on a left click, turns the clicked pixel into map coordinates and then
 * latitude/longitude, and hands that location to the image viewer owned by the shared extension.
 * Activation sets the custom cursor, raises the extension's coord-tool flag and refreshes markers
 * and footprints. Deactivation clears them and lowers the flag. The first click after start-up
 * opens the viewer by navigating to a URL carrying a query built from the location. Later clicks
 * show the viewer and move it. Exceptions in these steps go to the extension instead of the host.
 */
using System;
using System.Reflection;
using System.Windows;
using ESRI.ArcGIS.Desktop.AddIns;

using Cursor = System.Windows.Forms.Cursor;
using MouseButtons = System.Windows.Forms.MouseButtons;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///     This is the Designer class for the CoordTool.  It contains the user interface
    ///     elements used in the Jallenex client websites.
    /// </summary>
    public class CoordTool : Tool
    {
        /// <summary>
        /// Created on first use unless another converter was assigned through the setter
        /// beforehand.
        /// </summary>
        private ISpatialConverter _converter;

        internal ISpatialConverter Converter
        {
            get
            {
                if (_converter == null)
                    _converter = new SpatialConverter();
                return _converter;
            }

            set { _converter = value; }
        }

        internal Cursor CustomCursor { get; set; }

        public CoordTool()
        {
            // Load the custom crosshair cursor
            GetCustomCursor();
        }
        
        private void GetCustomCursor()
        {
            Type type = typeof(CoordTool);    
            var assembly = type.Assembly;
            // The resource name is resolved relative to CoordTool's namespace; if it is not found
            // the stream is null and CustomCursor stays null.
            var cursorStream = assembly.GetManifestResourceStream(type, "CoordTool.cur");

            if (cursorStream != null)
                CustomCursor = new Cursor(cursorStream);
        }

        protected override void OnActivate()
        {
            IJallenexExtension ext = JallenexExtension.GetExtension();
            try
            {
                Cursor = CustomCursor;
                // The flag is raised before the marker refresh and is lowered on deactivation only
                // after the markers are cleared.
                ext.IsCoordToolActive = true;
                ext.RefreshMarkerAndFootprints();
                ext.CheckForGdalDriver();
                base.OnActivate();
            }
            catch (Exception e)
            {
                ext.ProcessUnhandledException(e);
            }
        }

        protected override bool OnDeactivate()
        {
            var ext = JallenexExtension.GetExtension();
            try
            {
                Cursor = null;
                ext.ClearMarkerAndFootprints();
                ext.IsCoordToolActive = false;
                return base.OnDeactivate();
            }
            catch (Exception e)
            {
                ext.ProcessUnhandledException(e);
            }
            // Reached only after an exception was handled; the host then receives false.
            return false;
        }

        protected override void OnUpdate() { }

        protected override void OnMouseDown(MouseEventArgs arg)
        {
            if (arg.Button == MouseButtons.Left)
                Invoke(arg.X, arg.Y);
        }

        internal void Invoke(int x, int y)
        {
            IJallenexExtension ext = JallenexExtension.GetExtension();
            try
            {
                // When the terms check fails, nothing else runs, not even the update check or the
                // marker.
                if(!ext.EnforceTermsAndConditions())
                    return;

                ext.CheckForUpdates();

                ext.MarkLocationOnMap(new Coord2D<int>{X = x, Y = y});

                var mapPoint = Converter.PixelToMapPoint(x, y);
                var latLong = Converter.MapPointToLatLong(mapPoint);
                // A null conversion ends the click here, after the marker has already been placed
                // on the map.
                if(latLong == null)
                    return;

                string url;
                string query;

                // First click: initialize the viewer and navigate to url + "?" + query. Only this
                // path writes the map coordinates to the application status bar.
                if (!ext.ImageViewerInitialized)
                {
                    ext.InitializeImageViewer();
                    url = ext.GetUrl();
                    query = ext.GetQueryString(latLong);

                    ext.NavigateToUrl(url + "?" + query);
                    UpdateStatusMessage(mapPoint);
                }
                else
                { 
                    ext.DisplayImageViewer();
                    ext.GoToLocation(latLong);
                }
                UpdateDisplayMessage(latLong);
            }
            catch (Exception ex)
            {
                ext.ProcessUnhandledException(ex);
            }
        }

        private void UpdateStatusMessage(ESRI.ArcGIS.Geometry.IPoint mapPoint)
        {
            IJallenexExtension ext = JallenexExtension.GetExtension();
            ext.SetApplicationStatusMessage(string.Format(" Map Coordinates (X, Y) {0}, {1}", mapPoint.X, mapPoint.Y));
        }

        private void UpdateDisplayMessage(ESRI.ArcGIS.Geometry.IPoint latLong)
        {
            IJallenexExtension ext = JallenexExtension.GetExtension();
            // N6 gives six decimals with group separators, e.g. 12.3456789 becomes "12.345679".
            ext.SetLeftViewerStatusMessage(string.Format("Location: {0}, {1}", latLong.X.ToString("N6"), latLong.Y.ToString("N6")));
        }
    }
}
