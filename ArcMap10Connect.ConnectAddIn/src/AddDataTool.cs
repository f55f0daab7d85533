/*
 * An ArcMap button that starts an image export through the shared extension when clicked. On each
 * update it enables itself only when the extension reports both GdalDriverAvailable and
 * ImageViewerInitialized.
 */
using System;
using ArcMap10Connect.ConnectAddIn.Properties;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    public class AddDataTool : Button
    {
        // Instance of the JallenexExtension class.

        private readonly string _defaultMessage;
        private readonly IJallenexExtension _extension = JallenexExtension.GetExtension();

        /// <summary>
        /// Captures the initial Message so OnUpdate can restore it after showing the disabled text.
        /// </summary>
        public AddDataTool() { _defaultMessage = Message; }

        public bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        protected override void OnClick()
        {
            try
            {
                _extension.BeginExportImage();
            }
            catch (Exception e)
            {
                // Exceptions go to the extension's handler rather than propagating into ArcMap.
                _extension.ProcessUnhandledException(e);
            }
        }

        protected override void OnUpdate()
        {
            // This button should only be enabled if we have a valid GDAL driver installed and the image viewer is initialized
            var canAddImage = _extension.GdalDriverAvailable && _extension.ImageViewerInitialized;
            // Message changes only when the enabled state is about to flip. A missing driver shows
            // the resource text, while an uninitialized viewer keeps the default.
            if (Enabled != canAddImage)
            {
                Message = _extension.GdalDriverAvailable
                              ? _defaultMessage
                              : Resources.AddDataToolDisabledMessage;
            }

            Enabled = canAddImage;
        }
    }
}
