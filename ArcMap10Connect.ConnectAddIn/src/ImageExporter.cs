/*
 * Registers an image URL in a small pipe-delimited file, opens that file as an ArcGIS raster
 * dataset and adds it to the focus map as a layer. ExportImage drives the whole path:
 * AddPictometryPXIImage must write or update the file before OpenRasterDataset reads it. The
 * file's fifth field holds a reference count. If the dataset cannot be opened,
 * DeletePictometryPXIImage reverses the increment, or removes the file when the count falls to one
 * or below. Progress-bar values climb from 50 to 90 as each step completes.
 */
using System;
using System.Diagnostics;
using System.IO;
using esriGeoDatabase = ESRI.ArcGIS.Geodatabase;
using esriGeometry = ESRI.ArcGIS.Geometry;
using esriSystem = ESRI.ArcGIS.esriSystem;
using esriDisplay = ESRI.ArcGIS.Display;
using esriCarto = ESRI.ArcGIS.Carto;
using esriFramework = ESRI.ArcGIS.Framework;
using esriArcMapUI = ESRI.ArcGIS.ArcMapUI;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic;
using FileSystem = Microsoft.VisualBasic.FileSystem;
using esriDataSourcesRaster = ESRI.ArcGIS.DataSourcesRaster;
using System.Web;
using ArcMap10Connect.ConnectAddIn.Properties;

namespace ArcMap10Connect.ConnectAddIn
{
    public class ImageExporter : IImageExporter
    {
        public void ExportImage(string imageName, string imageUrl)
        {
            var localImageName = imageName;
            // Replace acts on every match in the string, so "ABCDEFGH_1.psi" becomes
            // "ABCDEFGH_1.pxi"; the directory below still uses the unchanged imageName.
            localImageName = localImageName.Replace(".psi", ".pxi");
            localImageName = localImageName.Replace(".pmi", ".pxi");
            var pictometryExtension = JallenexExtension.GetExtension();
            // The first eight characters of imageName name the folder, so "ABCDEFGH_1.psi" maps to
            // "<RoamingSettingsPath>\ABCDEFGH-WHS"; Substring throws if imageName is shorter than
            // eight characters.
            var imageFileDirectory = string.Format("{0}\\{1}-WHS", pictometryExtension.Settings.RoamingSettingsPath, imageName.Substring(0, 8));
            var imageFilePath = string.Format("{0}\\{1}", imageFileDirectory, localImageName);
            try
            {
                pictometryExtension.SetProgressBarValue(50);
                const string referenceCount = "1";

                // The file must exist before the raster open below, which reads it from disk;
                // referenceCount is only used when the file is new.
                AddPictometryPXIImage(imageFileDirectory, imageFilePath, imageUrl, referenceCount);

                //open rasterdataset
                var rasterDataset = this.OpenRasterDataset(imageFileDirectory, localImageName);
                pictometryExtension.SetProgressBarValue(60);
                // A null result covers any exception inside OpenRasterDataset, and each one is
                // reported with the same status message.
                if (rasterDataset == null)
                {
                    pictometryExtension.SetRightViewerStatusMessage(Resources.MaximumExportedImages);
                    // Undoes the count written above, so the file's count stays as it was before
                    // this call.
                    DeletePictometryPXIImage(imageFileDirectory, imageFilePath, imageUrl);
                    return;
                }
                //add layer
                var rasterLayer = new esriCarto.RasterLayerClass();
                rasterLayer.CreateFromDataset(rasterDataset);
                pictometryExtension.SetProgressBarValue(70);
                ArcMap.Document.FocusMap.AddLayer(rasterLayer);
                pictometryExtension.SetProgressBarValue(90);

                ArcMap.Document.UpdateContents();
            }
            catch (Exception ex)
            {
                pictometryExtension.ProcessUnhandledException(ex);
            }
        }
        /// <summary>
        /// Writes one line "NAV|&lt;url&gt;| | |&lt;count&gt;"; split on "|", field 4 is the count,
        /// so a new file holds 1 and an existing count of 2 is rewritten as 3.
        /// </summary>
        private void AddPictometryPXIImage(string imageFileDirectory, string imageFilePath, string imageUrl, string refCount)
        {
            if (!Directory.Exists(imageFileDirectory))
            {
                Directory.CreateDirectory(imageFileDirectory);
            }

            if (!File.Exists(imageFilePath))
            {
                // VB file number 1 is hard-coded, so FileClose must run before any other use of
                // that number.
                FileSystem.FileOpen(1, imageFilePath, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
                FileSystem.PrintLine(1, new object[] { "NAV|" + imageUrl + "| | |" + refCount });
                FileSystem.FileClose(new int[] { 1 });
            }
            else
            {
                string[] currentRow = null;
                var parser = new TextFieldParser(imageFilePath);
                parser.TextFieldType = FieldType.Delimited;
                parser.Delimiters = new string[] { "|" };
                parser.HasFieldsEnclosedInQuotes = false;
                // Only the last successfully parsed row survives the loop; a malformed line leaves
                // currentRow at the previous row.
                while (!parser.EndOfData)
                {
                    try
                    {
                        currentRow = parser.ReadFields();
                    }
                    catch (MalformedLineException ex)
                    {
                        Debugger.Break();
                    }
                }
                parser.Close();
                // An empty file leaves currentRow null, so the count written back is 0, not 1.
                uint grandTotalCount = 0;
                if (currentRow != null)
                {
                    grandTotalCount = Convert.ToUInt32(currentRow[4]);
                    grandTotalCount = grandTotalCount + 1;
                }
                try
                {
                    // If the delete fails, the user sees the message and OpenMode.Output below
                    // still overwrites the existing file.
                    File.Delete(imageFilePath);
                }
                catch (Exception ex)
                {
                    Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
                }
                FileSystem.FileOpen(1, imageFilePath, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
                FileSystem.PrintLine(1, new object[] { "NAV|" + imageUrl + "| | |" + grandTotalCount });
                FileSystem.FileClose(new int[] { 1 });
            }
        }
        /// <summary>
        /// Returns early only when the directory is missing; otherwise it reads the existing file's
        /// last row the same way the add path does.
        /// </summary>
        private void DeletePictometryPXIImage(string imageFileDirectory, string imageFilePath, string imageUrl)
        {
            if (!Directory.Exists(imageFileDirectory))
            {
                return;
            }
            var parser = new TextFieldParser(imageFilePath);
            string[] currentRow = null;
            parser.TextFieldType = FieldType.Delimited;
            parser.Delimiters = new string[] { "|" };
            parser.HasFieldsEnclosedInQuotes = false;
            while (!parser.EndOfData)
            {
                try
                {
                    currentRow = parser.ReadFields();
                }
                catch (MalformedLineException ex)
                {
                    Debugger.Break();
                }
            }
            parser.Close();
            uint grandTotalCount = 0;
            if (currentRow != null)
            {
                grandTotalCount = Convert.ToUInt32(currentRow[4]);
            }
            // Counts of 0 or 1 remove the file entirely; higher counts are decremented and
            // rewritten with the given URL.
            if (grandTotalCount <= 1)
            {
                File.Delete(imageFilePath);
            }
            else
            {
                File.Delete(imageFilePath);
                // Stored 3 is rewritten as 2.
                grandTotalCount--;
                FileSystem.FileOpen(1, imageFilePath, OpenMode.Output, OpenAccess.Default, OpenShare.Default, -1);
                FileSystem.PrintLine(1, new object[] { "NAV|" + imageUrl + "| | |" + grandTotalCount });
                FileSystem.FileClose(new int[] { 1 });
            }
        }

        /// <summary>
        /// Opens the directory as a raster workspace and the named file inside it as a dataset; any
        /// failure is logged and turned into a null return for the caller to handle.
        /// </summary>
        private esriGeoDatabase.IRasterDataset OpenRasterDataset(string imageFileDirectory, string rasterImage)
        {
            try
            {
                esriGeoDatabase.IWorkspaceFactory workspaceFactory = new esriDataSourcesRaster.RasterWorkspaceFactoryClass();
                var rasterWorkspace = (esriDataSourcesRaster.IRasterWorkspace)workspaceFactory.OpenFromFile(imageFileDirectory, 0);
                return rasterWorkspace.OpenRasterDataset(rasterImage);
            }
            catch (Exception ex)
            {
                LoggingConfiguration.GetLogger().Error("Error opening raster dataset.", ex);
            }
            return null;

        }
    }

}
