using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.ConnectAddIn.Internal;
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
            extension._imageViewerWindow = viewer;
            ((IScriptHandler)TestHost.ViewerWindow.ImageViewer).LoginPageInit();
            Assert.Contains("SetLoginParams(,,)", viewer.Calls);
        }
    }
}
