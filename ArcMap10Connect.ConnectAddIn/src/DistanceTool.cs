using System;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///     This is the Designer class for the DistanceTool.  It contains the user interface
    ///     elements used in the Jallenex client websites.
    /// </summary>
    public class DistanceTool : Button, IToggleButton
    {
        // Name of this tool
        public const string ToolName = "DistanceTool";

        // Instance of the JallenexExtension class.
        private readonly IJallenexExtension _extension;

        /// <summary>
        /// Fetched once at construction and reused on every click and update.
        /// </summary>
        public DistanceTool() { _extension = JallenexExtension.GetExtension(); }

        /// <summary>
        /// Activates this tool by name and ID; any exception is handed to the extension rather than
        /// reaching ArcMap.
        /// </summary>
        protected override void OnClick()
        {
            // Run the button
            try
            {
                // Set the default button to be selected
                _extension.SetActiveButton<DistanceTool>(ToolName, ThisAddIn.IDs.DistanceTool);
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
