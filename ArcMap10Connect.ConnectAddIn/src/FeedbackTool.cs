using System;
using ArcMap10Connect.UI;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///     This is the Designer class for the FeedbackTool.  It contains the user interface
    ///     elements used in the Jallenex client websites.
    /// </summary>
    public class FeedbackTool : Button
    {
        protected override void OnClick()
        {
            // Run the button
            try
            {
                // A new non-modal form opens on each click, so several can be open at once.
                var form = new FeedbackForm();
                form.Activate();
                form.Show();
                form.BringToFront();
            }
            catch (Exception e)
            {
                // The extension is fetched only on failure.
                var ext = JallenexExtension.GetExtension();
                ext.ProcessUnhandledException(e);
            }
        }

        /// <summary>
        /// Empty, so the button stays enabled.
        /// </summary>
        protected override void OnUpdate() { }
    }
}
