using System;
using ArcMap10Connect.UI;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An extension to be implemented by all GUI interfaces requesting the information contained in the extension.
    /// </summary>
    public interface IJallenexExtension : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets or sets the settings dialog's settings form instance.
        /// </summary>
        /// <seealso cref="ISettingsForm"/>
        ISettingsForm SettingsForm { get; set; }

        /// <summary>
        /// Gets the registered DockableWindow's instance.
        /// </summary>
        /// <seealso cref="IDockableWindow"/>
        IDockableWindow ImageViewerDockableWindow { get; }

        /// <summary>
        /// Gets the IImageViewerWindow instance created by DockableWindow.
        /// </summary>
        /// <seealso cref="IImageViewerWindow"/>
        IImageViewerWindow ImageViewerWindow { get; }

        /// <summary>
        /// Gets a value indicating whether the ImageViewerWindow's IPictViewer instance has been
        /// successfully initialized and is ready for access.
        /// </summary>
        bool ImageViewerInitialized { get; }

        /// <summary>
        /// Gets the product name for use in retreiving specific settings.
        /// </summary>
        string ProductName { get; }

        /// <summary>
        /// Gets the extensions ISettingsManager instance.
        /// </summary>
        /// <seealso cref="ISettingsManager"/>
        ISettingsManager Settings { get; }

        /// <summary>
        /// Gets or sets a value indicating if the coord tool is active.
        /// </summary>
        bool IsCoordToolActive { get; set; }

        /// <summary>
        /// Gets the Metrics recorder.
        /// </summary>
        IMetricsRecorder MetricsRecorder { get; }

        /// <summary>
        /// Reports whether a GDAL driver is available. CheckForGdalDriver is the member on this
        /// interface that looks for one.
        /// </summary>
        bool GdalDriverAvailable { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Displays the settings form to the user.
        /// </summary>
        void DisplaySettingsForm();

        /// <summary>
        /// Shows the image viewer dockable window. The window's status and ImageViewer members are
        /// only usable once its child control has been created.
        /// </summary>
        void DisplayImageViewer();

        /// <summary>
        /// Displays the Terms and Conditions to the user.
        /// </summary>
        /// <returns>True if T&C's have been accepted, False if T&C's have been declined.</returns>
        bool EnforceTermsAndConditions();

        /// <summary>
        /// Checks whether a newer version of the add-in is available.
        /// </summary>
        void CheckForUpdates();

        /// <summary>
        /// Marks a point on the ArcMap map.
        /// </summary>
        /// <param name="mapPoint">X, Y tuple of the map's point to mark.</param>
        void MarkLocationOnMap(Coord2D<int> mapPoint);

        /// <summary>
        /// Gets the image viewer's URL with current map extent information.
        /// </summary>
        /// <returns>The URL to the image viewer's service with current map extent in the query string.</returns>
        string GetUrl();

        /// <summary>
        /// Navigates to the specified URL.
        /// </summary>
        /// <param name="url">URL to the image viewer with encoded latitude and longitude.</param>
        void NavigateToUrl(string url);

        /// <summary>
        /// Sets the current status bar message.
        /// </summary>
        /// <param name="message">Status message</param>
        void SetApplicationStatusMessage(string message);

        /// <summary>
        /// Unlike SetApplicationStatusMessage, this writes to the image viewer window's own status
        /// bar. The left panel holds the general status text.
        /// </summary>
        void SetLeftViewerStatusMessage(string message);

        /// <summary>
        /// Writes to the right panel of the image viewer window's status bar. That panel is
        /// right-aligned and takes up the remaining width.
        /// </summary>
        void SetRightViewerStatusMessage(string message);

        /// <summary>
        /// Gets the query string used to navigate the image viewer to the corresponding coordinates.
        /// </summary>
        /// <param name="latLong">Point whose latitude and longitude will be used in the query string.</param>
        /// <returns>The query string used to navigate the image viewer to the corresponding coordinates.</returns>
        string GetQueryString(IPoint latLong);

        /// <summary>
        /// Navigates the image viewer to the specified coordinates.
        /// </summary>
        /// <param name="latLong">Point with latitude and longitude to navigate to.</param>
        void GoToLocation(IPoint latLong);

        /// <summary>
        /// Sets a toggle button's active state to true and all other button's active state to false.
        /// <para>
        /// The Type parameter must implement IToggleButton.
        /// </para>
        /// </summary>
        /// <example>JallenexExtension extension = JallenexExtension.GetExtension();
        /// extension.SetActiveButton&lt;LocationToolButton&gt;("ID_LOCATIONTOOL", "CoordTool");</example>
        /// <typeparam name="T">Button type implementing IToggleButton.</typeparam>
        /// <param name="name">ArcMap property name of the button.</param>
        /// <param name="id">Button ID.</param>
        void SetActiveButton<T>(string name, string id) where T : class;

        /// <summary>        
        /// Invokes an ArcMap tool.
        /// </summary>
        /// <param name="name">ArcMap property name of the tool.</param>
        void InvokeTool(string name);

        /// <summary>
        /// Logs out of the image viewer.
        /// </summary>
        void LogOut();

        /// <summary>
        /// Clears the image viewer's annotations.
        /// </summary>
        void ClearAnnotations();

        /// <summary>
        /// Clears the marker and footprints that display the image viewers current
        /// field of view.
        /// </summary>
        /// <example>Should be called when the image service has been reset.  Removes the current
        /// field of view graphics from the map.</example>
        void ClearMarkerAndFootprints();

        /// <summary>
        /// Auto Updates the Field of View inside the map to current viewer position.
        /// <para>
        /// The field of view is controlled via the ImageOnly setting.
        /// </para>
        /// </summary>
        void RefreshMarkerAndFootprints();

        /// <summary>
        /// Performs the actions necessary to export image.
        /// </summary>
        void BeginExportImage();

        void SetProgressBarValue(int value);

        /// <summary>
        /// Processes an unhandled exception by logging the Exception and 
        /// displaying an UnhandledExceptionForm.
        /// </summary>
        /// <param name="e">Unhandled Exception.</param>
        void ProcessUnhandledException(Exception e);

        /// <summary>
        /// Determines the value that GdalDriverAvailable then reports.
        /// </summary>
        void CheckForGdalDriver();

        /// <summary>
        /// Prepares the viewer's IPictViewer. Check ImageViewerInitialized before using
        /// ImageViewerWindow.ImageViewer, because that property only reports ready once this has
        /// succeeded.
        /// </summary>
        void InitializeImageViewer();

        #endregion
    }
}
