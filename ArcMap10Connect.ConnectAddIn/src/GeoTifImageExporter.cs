/*
 * Downloads a GeoTIFF image from the extension's WarehousePath into a per-image folder under the
 * roaming settings path, then adds it to the focused ArcMap map as a raster layer.
 * DownloadGeoTifImage works out the paths, stores them in instance properties and starts an
 * asynchronous WebClient download. ProgressChanged moves the progress bar, and Completed either
 * cleans up after an error or calls AddGeoTifImageToMap, which opens the file through a raster
 * workspace. The stored paths are read again in Completed, so they must not change until that
 * download finishes. The error and map-adding paths clear Extension.AddImageIsWorking and hide the
 * progress bar.
 */
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using System;
using System.ComponentModel;
using System.Net;
using System.IO;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using ArcMap10Connect.ConnectAddIn.Properties;
using ESRI.ArcGIS.Geometry;
using Metrics;
using Microsoft.VisualBasic;
using UI;
using ESRI.ArcGIS.ArcMapUI;

namespace ArcMap10Connect.ConnectAddIn
{
    #region GeoTifImageExporter Class
    
    internal class GeoTifImageExporter : IGeoTifImageExporter
    {
        #region GeoTifImageExporter Properties

        IJallenexExtension Extension { get; set; }
        string ImageDownloadLink { get; set; }
        string ImageName { get; set; }
        string ImageFileDirectory { get; set; }
        string RasterWorkspaceDirectory { get; set; }
        string ImageFilePath { get; set; }

        #endregion

        #region GeoTifImageExporter Methods

        /// <summary>
        /// Creates the roaming settings folder if it is absent and clears the busy flag, so a new
        /// exporter starts not busy.
        /// </summary>
        public GeoTifImageExporter()
        {
            Extension = JallenexExtension.GetExtension();
            ImageFileDirectory = Extension.Settings.RoamingSettingsPath;

            if(Directory.Exists(ImageFileDirectory) == false)
            {
                Directory.CreateDirectory(ImageFileDirectory);
            }

            Extension.AddImageIsWorking = false;
        }

        public void DownloadGeoTifImage(string imageUrl, string imageName)
        {
            try
            {
                string geoTifImageName = imageName;
                // Each occurrence of ".psi" or ".pmi" becomes ".tif", so "abc.pmi" is saved as
                // "abc.tif".
                geoTifImageName = geoTifImageName.Replace(".psi", ".tif");
                geoTifImageName = geoTifImageName.Replace(".pmi", ".tif");

                ImageName = geoTifImageName;
                // The folder is named from the first eight characters of the original name plus
                // "-WHS", so "12345678ab.psi" gives "<dir>\12345678-WHS". A name shorter than
                // eight characters throws here, and the catch below reports it.
                RasterWorkspaceDirectory = string.Format(@"{0}\{1}-WHS", ImageFileDirectory, imageName.Substring(0, 8));
                ImageFilePath = string.Format(@"{0}\{1}", RasterWorkspaceDirectory, ImageName);
                // The URL is appended directly to WarehousePath, with no separator added.
                ImageDownloadLink = Extension.Settings.WarehousePath + imageUrl;
                
                Extension.SetProgressBarText(Resources.DownloadingImage);
                Extension.SetProgressBarValue(20);

                if (Directory.Exists(RasterWorkspaceDirectory) == false)
                {
                    Directory.CreateDirectory(RasterWorkspaceDirectory);
                }
                // Returns as soon as the download starts; the rest runs in Completed.
                DownloadImage(ImageDownloadLink, ImageFilePath);
            }
            catch (Exception ex)
            {
                Extension.AddImageIsWorking = false;
                Extension.ShowProgressBar(false);
                Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
            }
        }

        void AddGeoTifImageToMap()
        {
            try
            {
                Extension.SetProgressBarText(Resources.AddingImageToMap);

                IRasterDataset rasterDataset = OpenRasterDataset();

                // A null dataset is reported with the MaximumExportedImages message, and the
                // downloaded file is deleted so it does not stay cached.
                if (rasterDataset == null)
                {
                    Extension.SetRightViewerStatusMessage(Resources.MaximumExportedImages);
                    DeleteCachedGeoTifImage(ImageFilePath);
                    Extension.AddImageIsWorking = false;
                    Extension.ShowProgressBar(false);
                    return;
                }
                // 97 and 100 sit above the 95 cap in ProgressChanged, so the bar only reaches them
                // here.
                Extension.SetProgressBarValue(97);
                IRasterLayer rasterLayer = new RasterLayerClass();
                rasterLayer.CreateFromDataset(rasterDataset);

                Extension.SetProgressBarValue(100);
                
                ArcMap.Document.FocusMap.AddLayer(rasterLayer);
                ArcMap.Document.UpdateContents();
                
                Extension.AddImageIsWorking = false;
                Extension.ShowProgressBar(false);

                rasterLayer = null;
            }
            catch(Exception ex)
            {
                // The flag and progress bar are reset on every path.
                Extension.AddImageIsWorking = false;
                Extension.ShowProgressBar(false);
                Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
            }
        }

        IRasterDataset OpenRasterDataset()
        {
            IWorkspaceFactory workspaceFactory = new RasterWorkspaceFactoryClass();
            // Opens the folder as a workspace and the image by file name inside it, so
            // DownloadGeoTifImage must already have set both properties.
            IRasterWorkspace rasterWorkspace = (IRasterWorkspace)workspaceFactory.OpenFromFile(RasterWorkspaceDirectory, 0);
            return rasterWorkspace.OpenRasterDataset(ImageName);
        }

        void DeleteCachedGeoTifImage(string imageFilePath)
        {
            // Delete failures are swallowed so that cleanup never raises from the error paths that
            // call it.
            try
            {
                if (File.Exists(imageFilePath))
                {
                    File.Delete(imageFilePath);
                }
            }
            catch(Exception)
            {
            }
        }

        void DownloadImage(string url, string imageFilePath)
        {
            using (WebClient webClient = new WebClient())
            {
                // Both handlers are attached before the download starts, so no event is missed.
                webClient.DownloadFileCompleted += Completed;
                webClient.DownloadProgressChanged += ProgressChanged;
                webClient.DownloadFileAsync(new Uri(url), imageFilePath);
            }
        }

        void ProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // Maps 5,000,000 bytes to 100 points above a base of 20; for example, 2,500,000 bytes
            // gives 20 + 50 = 70. Multiplying before dividing keeps integer precision.
            long percentage = 20 + (e.BytesReceived * 100) / 5000000;
            // From 3,800,000 bytes the value passes 95 and the bar stops moving until the image is
            // added.
            if (percentage <= 95)
            {
                Extension.SetProgressBarValue(Convert.ToInt32(percentage));
            }
        }

        void Completed(object sender, AsyncCompletedEventArgs e)
        {
            // Raised on success, failure or cancel alike; a failed download is reported and not added.
            if (e.Error != null)
            {
                DeleteCachedGeoTifImage(ImageFilePath);
                Extension.AddImageIsWorking = false;
                Extension.ShowProgressBar(false);
                Interaction.MsgBox(e.Error.Message, MsgBoxStyle.OkOnly, null);
                return;
            }
            // A download without an error goes on to be added to the map.
            AddGeoTifImageToMap();
        }

        #endregion
    }
    #endregion
}
