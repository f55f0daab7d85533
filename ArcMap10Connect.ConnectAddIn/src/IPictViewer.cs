/*
 * Declares the contract for the embedded image viewer. Because it extends IScriptHandler, one
 * object both receives the viewer's callback methods and exposes events that ArcMap-side code
 * subscribes to, while the remaining members send commands into the viewer. Most command members
 * return object, so callers must interpret the result themselves.
 */
using System;
using ESRI.ArcGIS.Geometry;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that represents a php image navigation window.
    /// </summary>
    public interface IPictViewer : IScriptHandler
    {
        void NavigateToUrl(string url);

        void GoToLocation(IPoint latLong);

        /// <summary>
        /// Runs script in the viewer's browser and hands back an untyped result; the next overload
        /// adds arguments for the script.
        /// </summary>
        object ExecuteBrowserScript(string script);

        object ExecuteBrowserScript(string script, params object[] args);

        /// <summary>
        /// EnableAddImage, LoginPageSubmitEvent, LocationEvent and ExportImage carry typed event
        /// data; the other events use plain EventHandler and carry none.
        /// </summary>
        event EventHandler<EnableAddImageEventArgs> EnableAddImage;

        event EventHandler LoginPageInitEvent;

        event EventHandler<LoginPageSubmitEventArgs> LoginPageSubmitEvent;

        event EventHandler ImageLoadedEvent;

        event EventHandler<LocationEventArgs> LocationEvent;

        event EventHandler RotateMapEvent;

        event EventHandler ViewUpdatedEvent;

        event EventHandler MarkViewPolygon;

        event EventHandler<ExportImageEventArgs> ExportImage;

        event EventHandler HaveViewPolygonEvent;

        event EventHandler HaveShotPolygonEvent;

        /// <summary>
        /// The four options line up with ISettingsManager's RemoveExtractedOverlays, ExtractType,
        /// RemoveExtractedCompass and RemoveExtractedShotDate; three of them are bool, so swapped
        /// arguments still compile.
        /// </summary>
        void SetExtractOptions(bool removeExtractedOverlays,
                               int extractType,
                               bool removeExtractedCompass,
                               bool removeExtractedShotDate);

        void RenderAllOverlays();

        string GetInfo();

        string GetImageOrient();

        /// <summary>
        /// Features arrive as an untyped ArrayList, and every style value except overlayNone is
        /// passed as a string.
        /// </summary>
        void CreateMyOverlay(System.Collections.ArrayList myFeaturesArray,
                             string lineColor,
                             string lineWeight,
                             string lineOpacity,
                             string fillColor,
                             string fillOpacity,
                             bool overlayNone,
                             string lineVisible,
                             string layerType);

        object HaveImageNav();

        object GetViewPort();

        object GetMyViewPort();

        object GetShotPolygon();

        object GetMyShotPolygon();

        /// <summary>
        /// Takes a short, the same type as ISettingsManager.Units.
        /// </summary>
        object SetUnits(short units);

        /// <summary>
        /// By parameter order, majorLineWeight goes with the major distance and color and
        /// minorLineWeight with the minor ones.
        /// </summary>
        object SetContours(string units,
                           string majorDistance,
                           string majorColor,
                           int majorLineWeight,
                           string minorDistance,
                           string minorColor,
                           int minorLineWeight);

        object ShowContours();

        object HideContours();

        object ShowCompass();

        object HideCompass();

        object SetTool(string name);

        object LogOut();

        object ClearAnnotations();

        object ExportWithTrailers();
    }
}
