/*
 * Button that logs out through the shared extension, sends any click exception to the extension's
 * handler, and on each update enables itself only while the extension reports the image viewer
 * initialized.
 */
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <remarks>
    /// This class is loaded by the add-in manager
    /// </remarks>
    public class LogOutTool : Button
    {
        private readonly IJallenexExtension _extension;

        public LogOutTool()
        {
            _extension = JallenexExtension.GetExtension();
        }

        protected override void OnClick()
        {
            try
            {
                _extension.LogOut();
            }
            catch (System.Exception ex)
            {
                _extension.ProcessUnhandledException(ex);
            }
        }

        protected override void OnUpdate()
        {
            Enabled = _extension.ImageViewerInitialized;
        }
    }
}
