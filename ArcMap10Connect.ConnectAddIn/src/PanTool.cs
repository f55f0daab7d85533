using System;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// Toolbar button acting as a toggle; its checked state is driven through Selected.
    /// </summary>
    public class PanTool : ESRI.ArcGIS.Desktop.AddIns.Button, IToggleButton
    {
        public const string ToolName = "PanTool";

        /// <summary>
        /// This class implements a button whose checked state can be set via code and whose
        /// disabled state is dependent on the state of the image viewer(s).
        /// </summary>
        private readonly IJallenexExtension _extension;

        public PanTool()
        {
            // The extension is fetched once at construction and reused by the click and update
            // handlers.
            _extension = JallenexExtension.GetExtension();
        }

        /// <summary>
        /// Occurs when this button is clicked.
        /// </summary>
        protected override void OnClick()
        {
            try
            {
                // Indicate that this button is now active
                _extension.SetActiveButton<PanTool>(ToolName, ThisAddIn.IDs.PanTool);
            }
            catch (Exception ex)
            {
                // Exceptions are handed to the extension rather than escaping the click handler.
                _extension.ProcessUnhandledException(ex);
            }
        }

        /// <summary>
        /// Gets/sets whether this tool is selected or not.
        /// </summary>
        public bool Selected
        {
            get { return Checked; }
            set { Checked = value; }
        }

        /// <summary>
        /// Occurs when the application is updating the state of the component.
        /// </summary>
        protected override void OnUpdate()
        {
            // Polled by the application, so the button stays disabled until the image viewer is
            // initialized.
            Enabled = _extension.ImageViewerInitialized;
        }
    }
}
