using System;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///     This is the Designer class for the ClearAnnoTool.  It contains the user interface
    ///     elements used in the Jallenex client websites.
    /// </summary>
    public class ClearAnnoTool : Button
    {
        private readonly IJallenexExtension _extension;

        public ClearAnnoTool() { _extension = JallenexExtension.GetExtension(); }

        protected override void OnClick()
        {
            // Run the button
            try
            {
                // Clears annotations through the extension; exceptions are handed to it rather
                // than reaching ArcMap.
                _extension.ClearAnnotations();
            }
            catch (Exception e)
            {
                _extension.ProcessUnhandledException(e);
            }
        }

        /// <summary>
        /// Stays disabled until the image viewer is initialized.
        /// </summary>
        protected override void OnUpdate() { Enabled = _extension.ImageViewerInitialized; }
    }
}
