using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// A button that displays the settings form.
    /// </summary>
    public class SettingsButton : Button
    {
        #region Override Methods

        /// <summary>
        /// Overrides Button's OnClick().  Handles the display of the settings form.
        /// </summary>
        protected override void OnClick()
        {
            // Get the extension for the calling project.
            IJallenexExtension pictExt = JallenexExtension.GetExtension();

            try
            {
                // Enabled comes from OnUpdate, so a click does nothing while ArcMap.Application is
                // null.
                if (this.Enabled)
                    pictExt.DisplaySettingsForm();
            }
            catch (Exception ex)
            {
                // Reported here so that an error in the settings form does not escape into ArcMap.
                pictExt.ProcessUnhandledException(ex);
            }
        }

        /// <summary>
        /// Overrides Buttons on update.  Sets the enabled flag.
        /// </summary>
        protected override void OnUpdate()
        {
            // The add-in framework calls OnUpdate repeatedly, so this keeps tracking whether
            // ArcMap.Application is available.
            Enabled = ArcMap.Application != null;
        }

        #endregion
    }
}
