/*
 * Toolbar button that asks the extension to run the tool registered as SaveImageTool, passing any
 * exception to the extension's handler.
 */
using System;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
	public class SaveOrthoImageTool : Button
    {
        public const string ToolName = "SaveImageTool";
        private readonly IJallenexExtension _extension;

		public SaveOrthoImageTool()
		{
		    _extension = JallenexExtension.GetExtension();
		}

		protected override void OnClick()
		{
			try
			{
                _extension.InvokeTool(ToolName);
			}
            catch (Exception e)
            {
                _extension.ProcessUnhandledException(e);
            }
		}
		/// <summary>
		/// Polled by the add-in framework, so the button stays disabled until the image viewer is
		/// initialized.
		/// </summary>
		protected override void OnUpdate()
		{
            Enabled = _extension.ImageViewerInitialized;
        }
	}
}
