/*
 * Toolbar toggle button that, on click, asks the shared extension to make it the active button,
 * passing its name and add-in ID. Any click exception goes to the extension's handler and does not
 * leave the click. Selected reads and writes the button's checked state, and each update enables
 * the button only while the extension reports the image viewer initialized.
 */
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <remarks>
    /// This class is loaded by the add-in manager 
    /// </remarks>
    public class LocationTool : Button, IToggleButton
    {

        public const string ToolName = "LocationTool";
        private readonly IJallenexExtension _extension;

        public LocationTool()
        {
            _extension = JallenexExtension.GetExtension();
        }

        protected override void OnClick()
        {
			try
			{
				_extension.SetActiveButton<LocationTool>(ToolName, ThisAddIn.IDs.LocationTool);
            }
			catch (System.Exception ex)
            {
                _extension.ProcessUnhandledException(ex);
            }
		}

        public bool Selected
        {
            get { return Checked; }
            set { Checked = value; }
        }

        protected override void OnUpdate()
        {
            Enabled = _extension.ImageViewerInitialized;
        }
    }
}
