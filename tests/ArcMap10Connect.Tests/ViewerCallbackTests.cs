/*
 * Drives the viewer page's callbacks through IScriptHandler on the shared TestHost's image viewer.
 * It checks what those callbacks change in the settings, on the map and in a RecordingViewer. Each
 * test makes a FreshExtension first, then sets options and canned viewer answers before calling
 * the page. A view update takes three calls: ImageNavViewUpdated asks for the view port, then
 * HaveViewPolygon and HaveShotPolygon deliver the answers that draw the shapes.
 */
using System;
using System.Linq;
using ArcMap10Connect.ConnectAddIn;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace ArcMap10Connect.Tests
{
    /// <summary>The viewer page's callbacks, as the page calls them on PictViewer.</summary>
    public class ViewerCallbackTests
    {
        /// <summary>
        /// Eight values read as four latitude,longitude corners, so the drawn footprint spans X
        /// -77.62 to -77.58 and Y 43.16 to 43.19.
        /// </summary>
        private const string Shot = "43.16,-77.62,43.16,-77.58,43.19,-77.58,43.19,-77.62";
        private const string View = "43.17,-77.61,43.17,-77.59,43.18,-77.59,43.18,-77.61";

        /// <summary>
        /// Casting the viewer window's ImageViewer lets the tests call the same handler methods the
        /// page calls.
        /// </summary>
        private static IScriptHandler Page => (IScriptHandler)TestHost.ViewerWindow.ImageViewer;

        [Fact]
        public void LoginLocationInfoImageLoadedAndAddImageCallbacks()
        {
            var fresh = new FreshExtension();
            RecordingViewer viewer = fresh.Viewer;

            Page.LoginPageSubmit("ann", "secret", "true");
            // The login is read back from the settings file, so the checks cover what was written.
            // The stored password differs from the typed one, yet LoginPageInit still hands the
            // typed value back to the viewer.
            fresh.Settings.LoadSettingsFile();
            Assert.Equal("ann", fresh.Settings.UserName);
            Assert.NotEqual("secret", fresh.Settings.Password);
            Page.LoginPageInit();
            Assert.Equal("SetLoginParams(ann,secret,true)", viewer.Calls.Last());

            fresh.Settings.DisplayLocation = true;
            // Both the setting and the active coordinate tool are set before the location event,
            // which then leaves exactly one text element on the map.
            fresh.Extension.IsCoordToolActive = true;
            Page.ImageNavLocationEvent("-77.6", "43.175");
            Assert.Equal("Jallenex", Assert.IsType<TextElementClass>(Assert.Single(TestHost.Map.Elements)).Text);

            Page.InfoEvent("Image 3 of 9", "ABCDEFGH_1.psi");
            Assert.Equal("Image 3 of 9", viewer.LeftStatus);
            Assert.Equal("ABCDEFGH_1.psi", viewer.RightStatus);

            // After an image loads, the viewer is sent extract options and asked to show its
            // compass.
            Page.ImageNavImageLoadedEvent();
            Assert.Contains("SetExtractOptions(False,0,False,False)", viewer.Calls);
            Assert.Contains("ShowCompass()", viewer.Calls);

            var addImage = TestHost.Command<AddDataTool>(ThisAddIn.IDs.AddDataTool);
            // Update runs first so the tool starts disabled; EnableAddImageButton("true") then
            // turns it on without another Update.
            addImage.Update();
            Assert.False(addImage.Enabled);
            Page.EnableAddImageButton("true");
            Assert.True(addImage.Enabled);
        }

        [Fact]
        public void ViewUpdatedDrawsFootprintAndViewRegionZoomsRotatesAndSendsOverlays()
        {
            var fresh = new FreshExtension();
            RecordingViewer viewer = fresh.Viewer;
            SettingsManager settings = fresh.Settings;
            // Every display option is on and OverlayNone is off, so one view update exercises
            // footprint, view region, zoom, rotation and overlays together.
            settings.DisplayFootprint = settings.ZoomToPolygon = settings.DisplayViewRegion = settings.RotateMap = settings.OverlayAll = true;
            settings.OverlayNone = false;
            fresh.Extension.IsCoordToolActive = true;
            var symbol = new FillSymbol { Color = new RgbColor(0, 255, 0), Outline = new LineSymbol { Color = new RgbColor(255, 0, 0), Width = 2 } };
            TestHost.Map.AddLayer(new FeatureLayer("File Geodatabase Feature Class", symbol,
                () => FeatureLayer.Polygon(-77.605, 43.172, -77.595, 43.172, -77.595, 43.178)));
            // The two "true" answers accept the view port and shot requests, and orientation "E"
            // turns the map to 90 degrees.
            viewer.Answers["GetViewPort"] = "true";
            viewer.Answers["GetMyViewPort"] = View;
            viewer.Answers["GetShotPolygon"] = "true";
            viewer.Answers["GetMyShotPolygon"] = Shot;
            viewer.Answers["GetImageOrient"] = "E";

            Page.ImageNavViewUpdated();
            // Until the polygons are answered, only the view port request has gone out.
            Assert.Equal(new[] { "GetViewPort()" }, viewer.Calls);
            Page.HaveViewPolygon();
            Page.HaveShotPolygon();

            Assert.Equal(Shot, TestHost.Application.StatusBar.get_Message(0));
            var footprint = (IPointCollection)TestHost.Map.Elements.Last().Geometry;
            // Five points are the four corners plus the point that closes the ring; the two
            // elements are the view region and, last, the footprint.
            Assert.Equal(5, footprint.PointCount);
            Assert.Equal(2, TestHost.Map.Elements.Count);
            // Width 0.04 grows to 0.044 around centre -77.60, giving -77.622 to -77.578. Height
            // 0.03 grows to 0.033 around 43.175, giving 43.1585 to 43.1915.
            IEnvelope extent = TestHost.Map.Extent;
            // The footprint's envelope, widened to 110%.
            Assert.Equal(new[] { -77.622, 43.1585, -77.578, 43.1915 }, new[] { extent.XMin, extent.YMin, extent.XMax, extent.YMax }.Select(v => Math.Round(v, 4)));
            Assert.Equal(90, TestHost.Map.ScreenDisplay.DisplayTransformation.Rotation);
            Assert.Contains("GetInfo()", viewer.Calls);
            // The layer's triangle is sent as latitude-longitude pairs, with the outline colour
            // and width ahead of the fill colour.
            Assert.Contains("CreateMyOverlay([43.172 -77.605 43.172 -77.595 43.178 -77.595],#FF0000,2,1.0,#00FF00,0.0,False,,polygons)", viewer.Calls);
            Assert.Equal("RenderAllOverlays()", viewer.Calls.Last());

            // The page asks for the footprint and view region to be drawn again.
            TestHost.Map.Elements.Clear();
            Page.ImageNavMarkViewPolygon();
            Page.HaveViewPolygon();
            Page.HaveShotPolygon();
            Assert.Equal(2, TestHost.Map.Elements.Count);
        }
    }
}
