/*
 * Checks the add-in's life cycle against the test host. Loading hooks the ArcMap application,
 * registers the extension, puts a PictViewer in the dockable window and starts metrics recording.
 * Closing the document hides the viewer, removes the map marker and turns the coordinate tool off.
 * Shutdown stops metrics, so counter reads throw. A handled exception reaches both the viewer
 * status bar and ViewerLog.txt.
 */
using System;
using System.IO;
using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.ConnectAddIn.Internal;
using ArcMapHost;
using ESRI.ArcGIS.ArcMapUI;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class LoadTests
    {
        [Fact]
        public void HostLoadsTheAddInAndStartsTheExtension()
        {
            JallenexExtension extension = TestHost.Load();
            Assert.Same(TestHost.Application, AddInStartupObject.GetHook<IMxApplication>());
            Assert.Same(extension, JallenexExtension.GetExtension());
            Assert.IsType<PictViewer>(TestHost.ViewerWindow.ImageViewer);
            Assert.Same(TestHost.ViewerWindow, extension.ImageViewerWindow);

            // Metrics recording has started: counters can be read.
            extension.MetricsRecorder.SetCounter("ImageCount", 3);
            Assert.Equal(3, extension.MetricsRecorder.GetCounter("ImageCount"));

            // The page's callbacks reach the extension, which answers the page.
            var viewer = new RecordingViewer();
            // Replacing the window field with a recorder captures what the extension sends back
            // when the page's login callback fires.
            extension._imageViewerWindow = viewer;
            ((IScriptHandler)TestHost.ViewerWindow.ImageViewer).LoginPageInit();
            // Each of the three login parameters comes through empty.
            Assert.Contains("SetLoginParams(,,)", viewer.Calls);
        }

        [Fact]
        public void ClosingTheDocumentHidesTheViewerClearsTheMarkerAndStopsTheCoordTool()
        {
            var fresh = new FreshExtension();
            JallenexExtension extension = fresh.Extension;
            fresh.Settings.DisplayLocation = true;
            extension.IsCoordToolActive = true;
            extension.DisplayImageViewer();
            extension.MarkLocationOnMap(new Coord2D<int> { X = 100, Y = 100 });
            Assert.NotEmpty(TestHost.Map.Elements);

            // The test expects Close to return false and the closing handlers to have run anyway.
            Assert.False(((MxDocument)TestHost.Application.Document).Close());
            Assert.False(extension.ImageViewerDockableWindow.IsVisible());
            Assert.Empty(TestHost.Map.Elements);
            Assert.False(extension.IsCoordToolActive);
        }

        [Fact]
        public void ShutdownStopsMetricsRecording()
        {
            JallenexExtension extension = TestHost.Load();
            extension.Shutdown();
            // A counter read after shutdown is expected to throw InvalidOperationException, as the
            // metrics library does when recording is not started.
            Assert.Throws<InvalidOperationException>(() => extension.MetricsRecorder.GetCounter("ImageCount"));
        }

        [Fact]
        public void HandledErrorsAreLoggedAndShownOnTheViewerStatusBar()
        {
            var fresh = new FreshExtension();
            fresh.Extension.ProcessUnhandledException(new InvalidOperationException("disk gone"));
            // The left status carries the exception message after an "Error: " prefix.
            Assert.Equal("Error: disk gone", fresh.Viewer.LeftStatus);
            Assert.Contains("disk gone", File.ReadAllText(Path.Combine(TestHost.AppData, "ViewerLog.txt")));
        }
    }
}
