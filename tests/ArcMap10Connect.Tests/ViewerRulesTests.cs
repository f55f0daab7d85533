/*
 * Checks the rules behind the viewer callbacks: which polygon strings get drawn, how orientation
 * turns the map, how view port requests are held back, and which layers become overlays.
 * UpdateView is the shared helper that answers both polygon requests and runs the three calls of a
 * view update. Several tests reuse it, including the polygon, culture, SDC and overlay cases. All
 * tests share the single TestHost map and viewer, and each starts from a FreshExtension.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.ConnectAddIn.Properties;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace ArcMap10Connect.Tests
{
    /// <summary>The rules behind the viewer's callbacks: polygons, rotation, requests and overlays.</summary>
    public class ViewerRulesTests
    {
        private const string View = "43.17,-77.61,43.17,-77.59,43.18,-77.59,43.18,-77.61";

        private static IScriptHandler Page => (IScriptHandler)TestHost.ViewerWindow.ImageViewer;

        /// <summary>Answers a view update with the given view and shot polygon strings.</summary>
        internal static void UpdateView(RecordingViewer viewer, string view, string shot)
        {
            viewer.Answers["GetViewPort"] = "true";
            viewer.Answers["GetMyViewPort"] = view;
            viewer.Answers["GetShotPolygon"] = "true";
            viewer.Answers["GetMyShotPolygon"] = shot;
            Page.ImageNavViewUpdated();
            Page.HaveViewPolygon();
            Page.HaveShotPolygon();
        }

        [Fact]
        public void OnlyPolygonStringsOfEightValuesMakeFootprintAndViewRegion()
        {
            var fresh = new FreshExtension();
            fresh.Settings.DisplayFootprint = fresh.Settings.DisplayViewRegion = true;
            fresh.Extension.IsCoordToolActive = true;

            // With four and six values instead of eight, both elements are still added but hold no
            // points.
            UpdateView(fresh.Viewer, "43.17,-77.61,43.17,-77.59", "43.16,-77.62,43.16,-77.58,43.19,-77.58");
            Assert.Equal(new[] { 0, 0 }, TestHost.Map.Elements.Select(e => ((IPointCollection)e.Geometry).PointCount));
        }

        [Fact]
        public void PageCoordinatesAndQueryKeepTheirPointsUnderACommaDecimalCulture()
        {
            // German culture writes decimals with a comma. These checks show the page's dotted
            // numbers are still parsed right and the query is still written with points.
            using (new CultureScope("de-DE"))
            {
                var fresh = new FreshExtension();
                fresh.Settings.DisplayLocation = fresh.Settings.DisplayFootprint = true;
                fresh.Extension.IsCoordToolActive = true;

                Page.ImageNavLocationEvent("-77.6", "43.175");
                var marker = (IPoint)Assert.Single(TestHost.Map.Elements).Geometry;
                Assert.InRange(marker.X, -77.7, -77.5);
                Assert.InRange(marker.Y, 43.1, 43.25);

                UpdateView(fresh.Viewer, View, "43.16,-77.62,43.16,-77.58,43.19,-77.58,43.19,-77.62");
                // The footprint's XMin is exactly the shot's smallest longitude, -77.62, so no
                // value was misread under the comma culture.
                Assert.Equal(-77.62, TestHost.Map.Elements.Last().Geometry.Envelope.XMin);

                var latLong = new PointClass();
                latLong.PutCoords(-77.6125, 43.1566);
                // The query puts Y first as lat and X second as lon.
                Assert.StartsWith("lat=43.1566&lon=-77.6125&", fresh.Extension.GetQueryString(latLong));
            }
        }

        [Theory]
        [InlineData("S", 180)]
        [InlineData("W", 270)]
        [InlineData("?", 0)]
        public void ImageOrientationTurnsTheMap(string orientation, double rotation)
        {
            var fresh = new FreshExtension();
            fresh.Settings.RotateMap = true;
            fresh.Extension.IsCoordToolActive = true;
            // Rotation starts at 45, so the "?" case shows that an unknown orientation resets the
            // map to 0 rather than leaving it alone.
            TestHost.Map.ScreenDisplay.DisplayTransformation.Rotation = 45;
            fresh.Viewer.Answers["GetImageOrient"] = orientation;

            Page.ImageNavRotateMap();
            Assert.Equal(rotation, TestHost.Map.ScreenDisplay.DisplayTransformation.Rotation);
        }

        [Fact]
        public void OnlyOnePolygonRequestRunsUntilThePageHasAnswered()
        {
            var fresh = new FreshExtension();
            RecordingViewer viewer = fresh.Viewer;
            // GetShotPolygon is accepted, yet the request stays open until HaveShotPolygon is
            // called.
            viewer.Answers["GetViewPort"] = "true";
            viewer.Answers["GetMyViewPort"] = View;
            viewer.Answers["GetShotPolygon"] = "true";

            Page.ImageNavViewUpdated();
            Page.ImageNavViewUpdated();
            Page.HaveViewPolygon();
            Page.ImageNavMarkViewPolygon();
            // The second update and the mark request were both ignored, because the shot polygon
            // had not been answered yet.
            Assert.Single(viewer.Calls, "GetViewPort()");

            Page.HaveShotPolygon();
            Page.ImageNavViewUpdated();
            // Once both answers are in, the next update asks again, taking the count to 2.
            Assert.Equal(2, viewer.Calls.Count(call => call == "GetViewPort()"));

            // A request the page turns down answers at once and leaves the next one free.
            Page.HaveViewPolygon();
            Page.HaveShotPolygon();
            viewer.Answers["GetViewPort"] = "false";
            Page.ImageNavViewUpdated();
            Page.ImageNavViewUpdated();
            // With the view port declined, each of the two updates asks again, taking the count
            // from 2 to 4.
            Assert.Equal(4, viewer.Calls.Count(call => call == "GetViewPort()"));
        }

        [Fact]
        public void SdcLayersAreLeftOutWithAMessageOncePerVersion()
        {
            // Deleting the file makes the first session act as if this version were new, so it
            // shows the message once. The second session finds the version already written and
            // stays quiet.
            File.Delete(Path.Combine(TestHost.AppData, "NAVSDCLayer.txt"));
            for (int session = 1; session <= 2; session++)
            {
                var fresh = new FreshExtension();
                fresh.Settings.OverlayAll = true;
                TestHost.Map.AddLayer(new FeatureLayer("SDC Feature Class", null, () => FeatureLayer.Polyline(-77.605, 43.172, -77.595, 43.178)));
                int messages = 0;
                // Each form that is shown is counted and closed, so the update can finish.
                using (Dialogs.WhenShown<Form>(box => { messages++; box.Close(); }))
                    UpdateView(fresh.Viewer, View, "");

                Assert.Equal(session == 1 ? 1 : 0, messages);
                Assert.Equal(Resources.SdcLayersNotSupportedStatusBar, TestHost.Application.StatusBar.get_Message(0));
                Assert.DoesNotContain(fresh.Viewer.Calls, call => call.StartsWith("CreateMyOverlay"));
            }
            // The file's first line holds the current product version, written during the first
            // session.
            Assert.Equal(new ApplicationInfo().GetCurrentProductVersion(), File.ReadAllLines(Path.Combine(TestHost.AppData, "NAVSDCLayer.txt"))[0]);
        }

        [Fact]
        public void OverlaysLeaveOutLinesAtThePointLimitAndTakeTheirColoursFromTheSymbol()
        {
            var fresh = new FreshExtension();
            fresh.Settings.OverlayAll = fresh.Settings.OverlayOpacity = true;
            // With the limit at 3, the first layer's three-point polyline is left out, while its
            // two-point line passes.
            fresh.Settings.PointCountLimit = 3;
            // A layer that cannot be searched is left out; the layers after it still overlay.
            TestHost.Map.AddLayer(new UnsearchableLayer());
            TestHost.Map.AddLayer(new FeatureLayer("Shapefile Feature Class", null,
                () => FeatureLayer.Polyline(-77.605, 43.172, -77.595, 43.178),
                () => FeatureLayer.Polyline(-77.605, 43.172, -77.600, 43.175, -77.595, 43.178)));
            TestHost.Map.AddLayer(new FeatureLayer("Shapefile Feature Class", new LineSymbol { Color = new RgbColor(0, 16, 255), Width = 3 },
                () => FeatureLayer.Polyline(-77.601, 43.171, -77.599, 43.179)));

            UpdateView(fresh.Viewer, View, "");
            // The layer with no symbol gets #000000 and width 2, while the second takes #0010FF
            // and width 3 from its LineSymbol. OverlayOpacity gives 0.20 and True in both.
            Assert.Equal(new[]
            {
                "CreateMyOverlay([43.172 -77.605 43.178 -77.595],#000000,2,1.0,#ff0000,0.20,True,true,polylines)",
                "CreateMyOverlay([43.171 -77.601 43.179 -77.599],#0010FF,3,1.0,#ff0000,0.20,True,true,polylines)"
            }, fresh.Viewer.Calls.Where(call => call.StartsWith("CreateMyOverlay")));
        }
    }
}
