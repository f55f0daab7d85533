/*
 * Follows the coordinate tool through one session. Activation sets its custom cursor and marks it
 * active. The first map click shows the terms form and does nothing if the terms are declined. An
 * accepted click shows one update message, puts a text marker on the map, opens the viewer and
 * navigates it to a URL holding the clicked lat/long and the node id. Later clicks only send
 * GoToLocation. After the page reports a shot polygon, deactivation clears the map and a new
 * activation draws that footprint again.
 */
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.ConnectAddIn.Properties;
using ArcMap10Connect.UI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class CoordToolTests
    {
        /// <summary>
        /// Simulates one left-button press at pixel (x, y), with a single click and no wheel delta.
        /// </summary>
        private static void LeftClick(CoordTool tool, int x, int y) => tool.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));

        [Fact]
        public void MapClickAsksForTermsChecksUpdatesOnceMarksTheMapAndOpensTheViewer()
        {
            // Without the agreement file in the app data folder, the test expects the terms form
            // on the first click.
            File.Delete(Path.Combine(TestHost.AppData, "NAVAgree.txt"));
            TestHost.InstallArcMapWithGdalDriver();
            var fresh = new FreshExtension();
            JallenexExtension extension = fresh.Extension;
            fresh.Settings.DisplayLocation = true;
            fresh.Settings.CheckUpdates = true;
            fresh.Settings.NodeId = "1-2-3";
            extension.UpdateChecker = new UpdateChecker(new ApplicationInfo(), new HttpDouble(url => "10.3.2.0"));
            var tool = TestHost.Command<CoordTool>(ThisAddIn.IDs.CoordTool);
            tool.Converter = new GeographicConverter();

            tool.Activate();
            Assert.NotNull(tool.Cursor);
            Assert.Same(tool.CustomCursor, tool.Cursor);
            Assert.True(extension.IsCoordToolActive);
            Assert.True(extension.GdalDriverAvailable);

            // Declined terms stop the click.
            using (Dialogs.WhenShown<JallenexTermsForm>(form => form.declineButton.PerformClick()))
                LeftClick(tool, 400, 300);
            Assert.Empty(fresh.Viewer.Calls);
            Assert.Empty(TestHost.Map.Elements);

            using (Dialogs.WhenShown<JallenexTermsForm>(form => form.acceptButton.PerformClick()))
                LeftClick(tool, 400, 300);
            CustomMessageBox update = Application.OpenForms.OfType<CustomMessageBox>().Single();
            Assert.Contains("10.3.2.0", update.msglabel1.Text);
            Assert.Equal(Resources.DownloadLink, update.msglabel2.Links[0].LinkData);
            update.Close();
            var marker = Assert.IsType<TextElementClass>(Assert.Single(TestHost.Map.Elements));
            Assert.Equal("Jallenex", marker.Text);
            Assert.True(extension.ImageViewerInitialized);
            Assert.True(extension.ImageViewerDockableWindow.IsVisible());
            // Pixel (400, 300) converts to lat 43.175, lon -77.6. The node id and the URL-encoded
            // product name follow, in that order.
            string query = "lat=43.175&lon=-77.6&nodeId=1-2-3&productname=" + HttpUtility.UrlEncode(ThisAddIn.Name) + "&appid=ARCMAP_VERTICAL";
            Assert.Equal("NavigateToUrl(" + SettingsManager.DefaultUrl + "index.php?" + query + ")", fresh.Viewer.Calls.Last());

            // Accepted for this version, checked for updates once: the next click goes straight to the viewer.
            LeftClick(tool, 0, 0);
            Assert.Empty(Application.OpenForms.OfType<CustomMessageBox>());
            // Pixel (0, 0) converts to lon -77.7, lat 43.25. That is 400 and 300 pixels at 0.00025
            // degrees each, and GoToLocation records X (lon) before Y (lat).
            Assert.Equal("GoToLocation(-77.7,43.25)", fresh.Viewer.Calls.Last());

            fresh.Settings.DisplayFootprint = true;
            // These answers let the page callbacks find a view polygon (empty text) and a shot
            // polygon of four lat/lon corners.
            fresh.Viewer.Answers["GetViewPort"] = "true";
            fresh.Viewer.Answers["GetMyViewPort"] = "";
            fresh.Viewer.Answers["GetShotPolygon"] = "true";
            fresh.Viewer.Answers["GetMyShotPolygon"] = "43.16,-77.62,43.16,-77.58,43.19,-77.58,43.19,-77.62";
            var page = (IScriptHandler)TestHost.ViewerWindow.ImageViewer;
            page.ImageNavViewUpdated();
            page.HaveViewPolygon();
            page.HaveShotPolygon();
            tool.Deactivate();
            Assert.Empty(TestHost.Map.Elements);
            Assert.False(extension.IsCoordToolActive);

            // Activating the tool again draws the footprint already known.
            tool.Activate();
            // The four shot corners come back as one line element of five points, so the ring is
            // closed.
            Assert.Equal(5, ((IPointCollection)Assert.IsType<LineElement>(Assert.Single(TestHost.Map.Elements)).Geometry).PointCount);
        }
    }
}
