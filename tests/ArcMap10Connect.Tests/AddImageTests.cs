/*
 * Tests the add-data tool end to end. With the GDAL driver installed, the tool stays disabled
 * until the image viewer is initialized. A click then asks the viewer to export. Each
 * extracted-image callback from the page raises the use count in a reference file under the
 * roaming settings path and adds a raster layer that points at that file. A reference file whose
 * count cannot be read adds no layer and puts an error on the viewer's left status.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.UI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesRaster;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class AddImageTests
    {
        [Fact]
        public void AddImageExportsTheExtractedImageToTheMapAndCountsItsUses()
        {
            TestHost.InstallArcMapWithGdalDriver();
            var fresh = new FreshExtension();
            JallenexExtension extension = fresh.Extension;
            var tool = TestHost.Command<AddDataTool>(ThisAddIn.IDs.AddDataTool);
            // The driver check alone does not enable the tool: the first Update after it still
            // reports disabled, and only an initialized viewer turns it on.
            extension.CheckForGdalDriver();
            Assert.True(extension.GdalDriverAvailable);
            tool.Update();
            Assert.False(tool.Enabled);
            extension.InitializeImageViewer();
            tool.Update();
            Assert.True(tool.Enabled);

            tool.Click();
            Assert.Equal("ExportWithTrailers()", fresh.Viewer.Calls.Last());
            // The click is expected to leave exactly one visible progress form, kept here so its
            // state can be checked after the callbacks.
            ProgressBarForm progress = Application.OpenForms.OfType<ProgressBarForm>().Single(f => f.Visible);

            // The page reports the extracted image twice: one more use of its reference file each time.
            string reference = Path.Combine(fresh.Settings.RoamingSettingsPath, "ABCDEFGH-WHS", "ABCDEFGH_1.pxi");
            var page = (IScriptHandler)TestHost.ViewerWindow.ImageViewer;
            for (int uses = 1; uses <= 2; uses++)
            {
                page.ExtraxtedImageNameEvent("tiles/ABCDEFGH_1.psi", "ABCDEFGH_1.psi");
                // The count is the last '|' field: it reads 1 after the first callback and 2 after
                // the second. Each pass adds one layer, found at index uses - 1.
                Assert.Equal("NAV|tiles/ABCDEFGH_1.psi| | |" + uses, File.ReadAllText(reference).Trim());
                Assert.Equal(uses, TestHost.Map.LayerCount);
                var layer = Assert.IsType<RasterLayerClass>(TestHost.Map.get_Layer(uses - 1));
                Assert.Equal(Path.GetFullPath(reference), Path.GetFullPath(((RasterDataset)layer.Dataset).Path));
            }
            // Once the callbacks have run, the progress form is hidden and its bar is left at 90.
            Assert.False(progress.Visible);
            Assert.Equal(90, progress.progressBar.Value);

            // A reference file whose count cannot be read: no layer, and the viewer says why.
            File.WriteAllText(reference, "NAV|tiles/ABCDEFGH_1.psi| | |many\n");
            page.ExtraxtedImageNameEvent("tiles/ABCDEFGH_1.psi", "ABCDEFGH_1.psi");
            // The count stays at the two layers from the loop, because the unreadable count
            // stopped a third.
            Assert.Equal(2, TestHost.Map.LayerCount);
            Assert.StartsWith("Error: ", fresh.Viewer.LeftStatus);
        }
    }
}
