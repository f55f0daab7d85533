using System;
using System.Diagnostics;
using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    ///     This is the Designer class for the HelpTool.  It contains the user interface
    ///     elements used in the Jallenex client websites.
    /// </summary>
    public class HelpTool : Button
    {
        // Address of the help page
        public const string HelpUrl = @"http://help.example/pami/help/Connect Help.htm";

        protected override void OnClick()
        {
            // Run the button
            try
            {
                // Opens the URL with the system's default handler; if that throws, the exception
                // is passed to the extension.
                Process.Start(HelpUrl);
            }
            catch (Exception e)
            {
                var ext = JallenexExtension.GetExtension();
                ext.ProcessUnhandledException(e);
            }
        }

        /// <summary>
        /// Empty, so help stays enabled regardless of the image viewer.
        /// </summary>
        protected override void OnUpdate() { }
    }
}
