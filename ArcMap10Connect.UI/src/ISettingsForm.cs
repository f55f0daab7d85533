namespace ArcMap10Connect.UI
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;

    /// <summary>
    /// This interface exposes the methods of the form to the view
    /// </summary>
    public interface ISettingsForm
    {
        #region Events and Delegates

        event SettingsChangedEventHandler SettingsChanged;

        event CheckForUpdatesEventEventHandler CheckForUpdatesEvent;

        /// <summary>
        /// Nested delegate declarations in an interface need C# 8 or later, so this file does not
        /// build under the .NET Framework 4.5 compiler.
        /// </summary>
        delegate void CheckForUpdatesEventEventHandler(object sender, EventArgs e);

        delegate void SettingsChangedEventHandler(object sender, EventArgs e);

        #endregion

        #region Methods

        /// <summary>
        /// Loads the stored settings into the form's controls.
        /// </summary>
        void LoadPictSettings();

        void SavePictSettings();

        /// <summary>
        /// Writes a message to the log section of the settings form
        /// </summary>
        /// <param name="msg">The message to display</param>
        void LogMsg(string msg);

        #endregion

        #region Properties

        bool Visible
        {
            get;
            set;
        }

        #endregion

        #region Methods

        void Activate();

        void ShowDialog();

        void BringToFront();

        /// <summary>
        /// Shows the update check result text on the form.
        /// </summary>
        void SetCheckForUpdatesResponse(string text);
        #endregion
    }

}
