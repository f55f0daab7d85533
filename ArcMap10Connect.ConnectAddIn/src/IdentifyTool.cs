using System;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///     This is the Designer class for the QueryTool.  It contains the user interface
    ///     elements used in the Jallenex client websites.
    /// </summary>
    public class IdentifyTool : Button, IToggleButton
    {
        // Name of this tool
        public const string ToolName = "QueryTool";

        // Instance of the JallenexExtension class.
        private readonly IJallenexExtension _extension;

        /// <summary>
        /// Fetched once at construction.
        /// </summary>
        public IdentifyTool() { _extension = JallenexExtension.GetExtension(); }

        /// <summary>
        /// Registers under "QueryTool", not the class name, with the IdentifyTool ID; errors go to
        /// the extension.
        /// </summary>
        protected override void OnClick()
        {
            // Run the button
            try
            {
                // Execute the button for the specific tool
                _extension.SetActiveButton<IdentifyTool>(ToolName, ThisAddIn.IDs.IdentifyTool);
            }
            catch (Exception e)
            {
                _extension.ProcessUnhandledException(e);
            }
        }

        /// <summary>
        /// Mirrors Checked for IToggleButton.
        /// </summary>
        public bool Selected
        {
            get { return Checked; }
            set { Checked = value; }
        }

        /// <summary>
        /// Enabled only once the image viewer is initialized.
        /// </summary>
        protected override void OnUpdate() { Enabled = _extension.ImageViewerInitialized; }
    }
}
