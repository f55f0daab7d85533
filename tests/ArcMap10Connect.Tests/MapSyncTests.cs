/*
 * Checks both directions of map/image sync through the extension. With image-to-map sync and
 * selected-feature overlays on, an extent change sends the image to the new map centre. The page's
 * view-polygon callback then sends one overlay for the selected feature inside it, and each
 * selection change sends it again. With map-to-image sync on, a view update from the page
 * recentres the map on the reported view.
 */
using System.Linq;
using ArcMap10Connect.ConnectAddIn;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class MapSyncTests
    {
        [Fact]
        public void ImageFollowsTheMapCentreAndSelectionChangesSendOverlaysAgain()
        {
            var fresh = new FreshExtension();
            RecordingViewer viewer = fresh.Viewer;
            fresh.Settings.SyncImageToMap = true;
            fresh.Settings.OverlaySelected = true;
            fresh.Extension.MapSynchronizer = new MapSynchronizer { Converter = new GeographicConverter() };
            fresh.Extension.InitializeImageViewer();

            // The map moves 100 pixels east: the image goes to its new centre.
            IEnvelope extent = TestHost.Map.Extent;
            // At this map's scale, 0.025 degrees is 100 pixels, so the centre moves from lon -77.6
            // to -77.575 at lat 43.175.
            extent.PutCoords(extent.XMin + 0.025, extent.YMin, extent.XMax + 0.025, extent.YMax);
            TestHost.Map.Extent = extent;
            Assert.Equal("GoToLocation(-77.575,43.175)", viewer.Calls.Last());

            // The page's view region, then the selected features as overlays within it.
            TestHost.Map.AddLayer(new FeatureLayer("Shapefile Feature Class", null, () => FeatureLayer.Polyline(-77.605, 43.172, -77.595, 43.178)));
            viewer.Answers["GetViewPort"] = "true";
            viewer.Answers["GetMyViewPort"] = "43.17,-77.61,43.17,-77.59,43.18,-77.59,43.18,-77.61";
            ((IScriptHandler)TestHost.ViewerWindow.ImageViewer).ImageNavViewUpdated();
            ((IScriptHandler)TestHost.ViewerWindow.ImageViewer).HaveViewPolygon();
            // Features are recorded as [lat lon lat lon], latitude first for each end of the
            // polyline. The line colour, weight and opacity follow, then the fill colour and
            // opacity, the overlay-none flag, line visibility and the layer type.
            const string overlay = "CreateMyOverlay([43.172 -77.605 43.178 -77.595],#000000,2,1.0,#ff0000,0.0,True,true,polylines)";
            Assert.Single(viewer.Calls, overlay);

            TestHost.Map.OnSelectionChanged();
            Assert.Equal(2, viewer.Calls.Count(call => call == overlay));
        }

        [Fact]
        public void MapCentresOnTheImageViewWhenThePageUpdatesIt()
        {
            var fresh = new FreshExtension();
            fresh.Settings.SyncMapToImage = true;
            // Both polygons are centred on lat 43.21, lon -77.55, the centre the map is expected
            // to take.
            ViewerRulesTests.UpdateView(fresh.Viewer, "43.20,-77.56,43.20,-77.54,43.22,-77.54,43.22,-77.56",
                "43.19,-77.57,43.19,-77.53,43.23,-77.53,43.23,-77.57");

            IEnvelope extent = TestHost.Map.Extent;
            Assert.Equal(-77.55, (extent.XMin + extent.XMax) / 2, 6);
            Assert.Equal(43.21, (extent.YMin + extent.YMax) / 2, 6);
        }
    }
}
