using System;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///     This is the Designer class for the AreaTool.  It contains the user interface
    ///     elements used in the Jallenex client websites.
    /// </summary>
    public class AreaTool : Button, IToggleButton
    {
        // Name of this tool
        public const string ToolName = "AreaTool";

        // Instance of the JallenexExtension class.
        private readonly IJallenexExtension _extension;

        /// <summary>
        /// Fetched once and reused for the button's lifetime.
        /// </summary>
        public AreaTool() { _extension = JallenexExtension.GetExtension(); }

        /// <summary>
        /// Activates this tool by name and ID; failures go to the extension instead of reaching
        /// ArcMap.
        /// </summary>
        protected override void OnClick()
        {
            // Run the button
            try
            {
                // Set the default button to be selected
                _extension.SetActiveButton<AreaTool>(ToolName, ThisAddIn.IDs.AreaTool);
            }
            catch (Exception e)
            {
                _extension.ProcessUnhandledException(e);
            }
        }

        /// <summary>
        /// Maps IToggleButton selection onto Checked.
        /// </summary>
        public bool Selected
        {
            get { return Checked; }
            set { Checked = value; }
        }

        /// <summary>
        /// Disabled until the image viewer is initialized.
        /// </summary>
        protected override void OnUpdate() { Enabled = _extension.ImageViewerInitialized; }
    }
}
