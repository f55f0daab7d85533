/*
 * Implements both the viewer window and the viewer interfaces with one object. The add-in's status
 * messages, page commands and script calls therefore all land in the same Calls list and the
 * LeftStatus and RightStatus fields. Each call is recorded under its method or script name, and it
 * returns the object stored in Answers under that name, or null when none is set. The events are
 * never raised and the script-handler members do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ArcMap10Connect.ConnectAddIn;
using ESRI.ArcGIS.Geometry;

namespace ArcMap10Connect.Tests
{
    /// <summary>
    /// Stands in for the viewer page, which cannot load under Mono: records each call the add-in
    /// makes as "Name(arg,arg)" and answers from Answers by name.
    /// </summary>
    internal class RecordingViewer : IImageViewerWindow, IPictViewer
    {
        /// <summary>
        /// Each entry is one call as text, e.g. GoToLocation(-77.7,43.25). Tests compare these
        /// strings exactly, so the format must not change.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// Keyed by method or script name; the stored object is returned as it is.
        /// </summary>
        public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        public string LeftStatus;
        public string RightStatus;

        /// <summary>
        /// The window returns itself as its viewer, so calls made through either interface are
        /// recorded together.
        /// </summary>
        public IPictViewer ImageViewer => this;
        public void SetLeftStatusMessage(string message) => LeftStatus = message;
        public void SetRightStatusMessage(string message) => RightStatus = message;

        private object Call(string name, params object[] args)
        {
            // Plain args use their default string form, joined by ','. An ArrayList arg is read as
            // a list of feature ArrayLists: each feature's values are joined by spaces, features
            // by ';', and the whole is put in brackets. For example, one feature of 43.172,
            // -77.605, 43.178, -77.595 gives [43.172 -77.605 43.178 -77.595].
            Calls.Add(name + "(" + string.Join(",", args.Select(a => a is ArrayList list ? "[" + string.Join(";", list.Cast<ArrayList>().Select(f => string.Join(" ", f.Cast<object>()))) + "]" : a)) + ")");
            // The call is recorded before the answer is looked up, so it is logged even when no
            // answer is set.
            return Answers.TryGetValue(name, out object answer) ? answer : null;
        }

#pragma warning disable 67 // the page raises these through PictViewer, never through the recorder
        public event EventHandler<EnableAddImageEventArgs> EnableAddImage;
        public event EventHandler LoginPageInitEvent;
        public event EventHandler<LoginPageSubmitEventArgs> LoginPageSubmitEvent;
        public event EventHandler ImageLoadedEvent;
        public event EventHandler<LocationEventArgs> LocationEvent;
        public event EventHandler RotateMapEvent;
        public event EventHandler ViewUpdatedEvent;
        public event EventHandler MarkViewPolygon;
        public event EventHandler<ExportImageEventArgs> ExportImage;
        public event EventHandler HaveViewPolygonEvent;
        public event EventHandler HaveShotPolygonEvent;
#pragma warning restore 67

        public void NavigateToUrl(string url) => Call("NavigateToUrl", url);
        public void GoToLocation(IPoint latLong) => Call("GoToLocation", latLong.X, latLong.Y);
        /// <summary>
        /// The script text itself is the call name, so an answer for a script must be stored under
        /// the full script string.
        /// </summary>
        public object ExecuteBrowserScript(string script) => Call(script);
        /// <summary>
        /// The args array becomes Call's argument list, so each arg is recorded separately.
        /// </summary>
        public object ExecuteBrowserScript(string script, params object[] args) => Call(script, args);
        public void SetExtractOptions(bool overlays, int type, bool compass, bool shotDate) => Call("SetExtractOptions", overlays, type, compass, shotDate);
        public void RenderAllOverlays() => Call("RenderAllOverlays");
        /// <summary>
        /// The answer is cast, so anything stored under GetInfo must be a string or null.
        /// </summary>
        public string GetInfo() => (string)Call("GetInfo");
        public string GetImageOrient() => (string)Call("GetImageOrient");

        /// <summary>
        /// Records the features list first, then the style values in parameter order; MapSyncTests
        /// matches this exact text.
        /// </summary>
        public void CreateMyOverlay(ArrayList features, string lineColor, string lineWeight, string lineOpacity, string fillColor,
            string fillOpacity, bool overlayNone, string lineVisible, string layerType)
            => Call("CreateMyOverlay", features, lineColor, lineWeight, lineOpacity, fillColor, fillOpacity, overlayNone, lineVisible, layerType);

        public object HaveImageNav() => Call("HaveImageNav");
        public object GetViewPort() => Call("GetViewPort");
        public object GetMyViewPort() => Call("GetMyViewPort");
        public object GetShotPolygon() => Call("GetShotPolygon");
        public object GetMyShotPolygon() => Call("GetMyShotPolygon");
        public object SetUnits(short units) => Call("SetUnits", units);
        public object SetContours(string units, string majorDistance, string majorColor, int major, string minorDistance, string minorColor, int minor)
            => Call("SetContours", units, majorDistance, majorColor, major, minorDistance, minorColor, minor);
        public object ShowContours() => Call("ShowContours");
        public object HideContours() => Call("HideContours");
        public object ShowCompass() => Call("ShowCompass");
        public object HideCompass() => Call("HideCompass");
        public object SetTool(string name) => Call("SetTool", name);
        public object LogOut() => Call("LogOut");
        public object ClearAnnotations() => Call("ClearAnnotations");
        public object ExportWithTrailers() => Call("ExportWithTrailers");

        // The page's side: the add-in never calls these on the viewer.
        void IScriptHandler.ImageNavLocationEvent(string x, string y) { }
        void IScriptHandler.ImageNavRotateMap() { }
        void IScriptHandler.ImageNavViewUpdated() { }
        void IScriptHandler.ImageNavMarkViewPolygon() { }
        void IScriptHandler.ImageNavImageLoadedEvent() { }
        void IScriptHandler.InfoEvent(string msg, string imgName) { }
        void IScriptHandler.ExtraxtedImageNameEvent(string imgUrl, string imgName) { }
        /// <summary>
        /// Answers with an empty tile-server list.
        /// </summary>
        string IScriptHandler.GetTileServersArr() => "";
        void IScriptHandler.EnableAddImageButton(string enableAddImage) { }
        void IScriptHandler.LoginPageInit() { }
        void IScriptHandler.LoginPageSubmit(string user, string pass, string rememberUser) { }
        void IScriptHandler.HaveViewPolygon() { }
        void IScriptHandler.HaveShotPolygon() { }
    }
}
