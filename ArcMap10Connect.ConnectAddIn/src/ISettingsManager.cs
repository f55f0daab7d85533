/*
 * Declares the add-in's settings store: one typed property per option, grouped by whether the
 * ArcMap settings controls edit it, plus members that load and save either the settings file or
 * any Stream. SettingsArray exposes the values as a Hashtable, the type
 * IMetricsRecorder.SetSettings takes.
 */
using System.Collections;
using System.IO;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that provides application specific settings access.
    /// </summary>
    public interface ISettingsManager
    {
        #region Opt-out patches

        bool OptOutMetrics { get; set; }

        #endregion

        #region Properties also used in ArcMap settings controls

        Hashtable SettingsArray { get; set; }

        string LicensePath { get; set; }

        string WarehousePath { get; set; }

        /// <summary>
        /// Stored as short, the type IPictViewer.SetUnits takes.
        /// </summary>
        short Units { get; set; }

        bool DisplayCompass { get; set; }

        bool DisplayFootprint { get; set; }

        bool DisplayLocation { get; set; }

        bool DisplayViewRegion { get; set; }

        bool ZoomToPolygon { get; set; }

        bool RotateMap { get; set; }

        bool OverlaySelected { get; set; }

        bool OverlayAll { get; set; }

        bool OverlayNone { get; set; }

        bool OverlayOpacity { get; set; }

        bool ImageOnly { get; set; }

        bool ExternalCoordConvr { get; set; }

        bool DisplayViewOptimized { get; set; }

        bool CheckUpdates { get; set; }

        string ExtractFileName { get; set; }

        int LabelWeight { get; set; }

        /// <summary>
        /// An int, like the extractType argument of IPictViewer.SetExtractOptions.
        /// </summary>
        int ExtractType { get; set; }

        bool RemoveExtractedShotDate { get; set; }

        bool RemoveExtractedOverlays { get; set; }

        bool RemoveExtractedCompass { get; set; }

        bool DisplayCountourLines { get; set; }

        bool DisplayStreetLines { get; set; }

        /// <summary>
        /// Distances and colors are strings, matching the string parameters of
        /// IPictViewer.SetContours.
        /// </summary>
        string MajorDistance { get; set; }

        string MinorDistance { get; set; }

        string MajorColor { get; set; }

        string MinorColor { get; set; }

        /// <summary>
        /// These two flags share their names with the IMapSynchronizer methods.
        /// </summary>
        bool SyncMapToImage { get; set; }

        bool SyncImageToMap { get; set; }

        #endregion

        #region Properties NOT used in ArcMap settings controls

        string ApiKey { get; set; }

        string SecretKey { get; set; }

        string RoamingSettingsPath { get; set; }

        int PointCountLimit { get; set; }

        string NodeId { get; set; }

        bool DisplayJallenexParcelLayer { get; set; }

        string RememberMe { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        bool UiMessages { get; set; }

        /// <summary>
        /// Read-only, unlike every other property here.
        /// </summary>
        string CalloutText { get; }

        #endregion

        void LoadSettingsFile();

        /// <summary>
        /// The Stream overloads take any source or destination, not only the settings file.
        /// </summary>
        void LoadSettings(Stream inputStream);

        void SaveSettingsFile();

        void SaveSettings(Stream outputStream);
    }
}
