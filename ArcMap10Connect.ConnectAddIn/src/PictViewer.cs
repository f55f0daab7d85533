/*
 * Connects ArcMap to a script-driven image viewer page hosted in a WinForms WebBrowser. Outgoing
 * calls go through ExecuteBrowserScript, which invokes a named JavaScript function of the loaded
 * document (named by the constants below) and returns whatever that function yields. Incoming
 * calls run the other way: NavigateToUrl and GoToLocation register this object as the browser's
 * ObjectForScripting, so page script can call the IScriptHandler methods, and most of those
 * re-raise the call as a .NET event. A page must be loaded before any script call, since every
 * call reads POLWebBrowser.Document.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using ESRI.ArcGIS.Geometry;

using System.Runtime.InteropServices;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// ComVisible is required for an instance to be accepted as ObjectForScripting. The
    /// default-interface attribute exposes IScriptHandler's explicitly implemented members to page
    /// script.
    /// </summary>
    [ComDefaultInterface(typeof(IScriptHandler))]
    [ComVisible(true)]
    public class PictViewer : IPictViewer, IScriptHandler
    {
        #region IPictViewer Members

        /// <summary>
        /// Each value is passed to InvokeScript as a function name, so it must match the page's
        /// function exactly as spelled, including case.
        /// </summary>
        public const string HaveImageNavScript = "haveImgNav";
        public const string GoToLocationScript = "gotoLocationXY";
        public const string SetExtractOptionsScript = "setExtractOptions";
        public const string ShowCompassScript = "showCompass";
        public const string HideCompassScript = "hideCompass";
        public const string RenderAllOverlaysScript = "RenderAllOverlays";
        public const string GetInfoScript = "getInfo";
        public const string GetImageOrientScript = "GetImageOrient";
        public const string CreateMyOverlayScript = "createMyOverlay";
        public const string GetViewPortScript = "GetViewPort";
        public const string GetMyViewPortScript = "getMyViewport";
        public const string GetShotPolygonScript = "GetShotPolygon";
        public const string GetMyShotPolygonScript = "getMyShotPoloygon";
        public const string SetUnitsScript = "setUnits";
        public const string SetContoursScript = "setContours";
        public const string ShowContoursScript = "showContours";
        public const string HideContoursScript = "hideContours";
        public const string SetToolScript = "setTool";
        public const string LogOutScript = "logOut";
        public const string ClearAnnotationsScript = "clearToolAnnotations";
        public const string ExportWithTrailersScript = "ExportWithTrailers";

        /// <summary>
        /// Raised from the IScriptHandler callbacks below when page script reports activity; each
        /// callback raises its event only when it has subscribers.
        /// </summary>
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
        /// <summary>
        /// Set by the constructor; everything here that reads Document or sets ObjectForScripting
        /// depends on it.
        /// </summary>
        public System.Windows.Forms.WebBrowser POLWebBrowser { get; set; }

        public PictViewer(System.Windows.Forms.WebBrowser browser)
        {
            POLWebBrowser = browser;
        }

        public void SetExtractOptions(bool removeExtractedOverlays, int extractType,
            bool removeExtractedCompass, bool removeExtractedShotDate)
        {
            // Each remove flag is inverted and sent as the lowercase string "true" or "false", so
            // removeExtractedOverlays = true arrives as "false". extractType passes through as an
            // int.
            ExecuteBrowserScript(SetExtractOptionsScript, new object[] { (!removeExtractedOverlays).ToString().ToLower(), extractType,
                (!removeExtractedCompass).ToString().ToLower(),
                (!removeExtractedShotDate).ToString().ToLower()});
        }

        public void RenderAllOverlays()
        {
            ExecuteBrowserScript(RenderAllOverlaysScript);
        }

        public string GetInfo()
        {
            // The as cast yields null when the script returns anything other than a string,
            // instead of throwing.
            return ExecuteBrowserScript(GetInfoScript) as string;
        }

        public string GetImageOrient()
        {
            return ExecuteBrowserScript(GetImageOrientScript) as string;
        }

        public void CreateMyOverlay(System.Collections.ArrayList myFeaturesArray, string lineColor,
            string lineWeight, string lineOpacity, string fillColor, string fillOpacity,
            bool overlayNone, string lineVisible, string layerType)
        {
            // Arguments are passed positionally, so this order must match the parameter order of
            // the page function.
            ExecuteBrowserScript(CreateMyOverlayScript,
                new object[] { myFeaturesArray, lineColor, lineWeight, lineOpacity, fillColor, fillOpacity, overlayNone, lineVisible, layerType });
        }

        public object HaveImageNav()
        {
            return ExecuteBrowserScript(HaveImageNavScript);
        }

        public object GetViewPort()
        {
            return ExecuteBrowserScript(GetViewPortScript);
        }

        public object GetMyViewPort()
        {
            return ExecuteBrowserScript(GetMyViewPortScript);
        }

        public object GetShotPolygon()
        {
            return ExecuteBrowserScript(GetShotPolygonScript);
        }

        public object GetMyShotPolygon()
        {
            return ExecuteBrowserScript(GetMyShotPolygonScript);
        }

        public object SetUnits(short units)
        {
            // The short is boxed and handed to the script as is.
            return ExecuteBrowserScript(SetUnitsScript, new object[] { units });
        }

        public object SetContours(string units, string majorDistance, string majorColor,
            int majorLineWeight, string minorDistance, string minorColor, int minorLineWeight)
        {
            // The two line weights are converted to strings, so all seven arguments reach the
            // script as text in this positional order.
            return ExecuteBrowserScript(SetContoursScript, new object[] { units, majorDistance, majorColor,
                majorLineWeight.ToString(), minorDistance, minorColor, minorLineWeight.ToString() });
        }

        public object ShowContours()
        {
            return ExecuteBrowserScript(ShowContoursScript);
        }

        public object HideContours()
        {
            return ExecuteBrowserScript(HideContoursScript);
        }

        public object ShowCompass()
        {
            return ExecuteBrowserScript(ShowCompassScript);
        }

        public object HideCompass()
        {
            return ExecuteBrowserScript(HideCompassScript);
        }

        public object SetTool(string name)
        {
            return ExecuteBrowserScript(SetToolScript, new object[] { name });
        }

        public object LogOut()
        {
            // Always passes true as the single argument.
            return ExecuteBrowserScript(LogOutScript, new object[] { true });
        }

        public object ClearAnnotations()
        {
            return ExecuteBrowserScript(ClearAnnotationsScript);
        }

        public object ExportWithTrailers()
        {
            return ExecuteBrowserScript(ExportWithTrailersScript);
        }

        public void NavigateToUrl(string url)
        {
            // Set before navigating so the page being loaded can reach the IScriptHandler
            // callbacks through window.external.
            POLWebBrowser.ObjectForScripting = this;
            POLWebBrowser.WebBrowserShortcutsEnabled = true;
            POLWebBrowser.Navigate(new Uri(url), false);
        }

        public void GoToLocation(IPoint latLong)
        {
            POLWebBrowser.ObjectForScripting = this;
            POLWebBrowser.WebBrowserShortcutsEnabled = true;
            // The counter is incremented before the script runs, so it also counts calls whose
            // invocation then throws.
            IJallenexExtension extension = JallenexExtension.GetExtension();
            extension.MetricsRecorder.IncrementCounter("ImageCount");
            // Sends the point's X, then Y, as doubles; no projection or conversion happens here.
            ExecuteBrowserScript(GoToLocationScript, new object[] { latLong.X, latLong.Y });
        }

        /// <summary>
        /// Throws NullReferenceException if no document is loaded yet.
        /// </summary>
        public object ExecuteBrowserScript(string script)
        {
            return POLWebBrowser.Document.InvokeScript(script);
        }
        /// <summary>
        /// Every caller passes an explicit object[], which params uses directly as the argument
        /// list.
        /// </summary>
        public object ExecuteBrowserScript(string script, params object[] args)
        {
            return POLWebBrowser.Document.InvokeScript(script, args);
        }

        #endregion

        #region IScriptHandler Members

        /// <summary>
        /// Coordinates arrive from script as strings and are parsed with the invariant culture, so
        /// "12.5" reads the same under any locale. A non-numeric value throws FormatException.
        /// Parsing happens only when LocationEvent has subscribers.
        /// </summary>
        void IScriptHandler.ImageNavLocationEvent(string x, string y)
        {
            if (LocationEvent != null)
            {
                Coord2D<double> p = new Coord2D<double>();
                p.X = Convert.ToDouble(x, CultureInfo.InvariantCulture);
                p.Y = Convert.ToDouble(y, CultureInfo.InvariantCulture);

                LocationEvent(this, new LocationEventArgs(p));
            }
        }
        
        void IScriptHandler.ImageNavRotateMap()
        {
            if (RotateMapEvent != null)
            {
                RotateMapEvent(this, EventArgs.Empty);
            }
        }

        void IScriptHandler.ImageNavViewUpdated()
        {
            if (ViewUpdatedEvent != null)
            {
                ViewUpdatedEvent(this, EventArgs.Empty);
            }
        }

        void IScriptHandler.ImageNavMarkViewPolygon()
        {
            if (MarkViewPolygon != null)
            {
                MarkViewPolygon(this, EventArgs.Empty);
            }
        }

        void IScriptHandler.ImageNavImageLoadedEvent()
        {
            if (ImageLoadedEvent != null)
            {
                ImageLoadedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike the other callbacks, this raises no event and writes straight to the extension's
        /// status areas: message on the left, imageName on the right.
        /// </summary>
        void IScriptHandler.InfoEvent(string message, string imageName)
        {
            IJallenexExtension extension = JallenexExtension.GetExtension();
            extension.SetLeftViewerStatusMessage(message);
            extension.SetRightViewerStatusMessage(imageName);
        }

        void IScriptHandler.ExtraxtedImageNameEvent(string ImgUrl, string ImgName)
        {
            if (ExportImage != null)
            {
                // Script supplies the URL first and the name second; they are mapped to the named
                // properties so handlers need not rely on order.
                var args = new ExportImageEventArgs {ImageName = ImgName, ImageUrl = ImgUrl};
                ExportImage(this, args);
            }
        }

        string IScriptHandler.GetTileServersArr()
        {
            return "";
        }

        void IScriptHandler.EnableAddImageButton(string enableAddImage)
        {
            if (EnableAddImage != null)
            {
                // The flag arrives as a string and is forwarded unparsed.
                EnableAddImage(this, new EnableAddImageEventArgs(enableAddImage));
            }
        }

        void IScriptHandler.LoginPageInit()
        {
            if (LoginPageInitEvent != null)
            {
                LoginPageInitEvent(this, EventArgs.Empty);
            }
        }

        void IScriptHandler.LoginPageSubmit(string user, string pass, string rememberUser)
        {
            if (LoginPageSubmitEvent != null)
            {
                // All three values are forwarded as raw strings, with no parsing or validation
                // here.
                LoginPageSubmitEvent(this, new LoginPageSubmitEventArgs { UserName = user, Password = pass, RememberMe = rememberUser });
            }
        }

        void IScriptHandler.HaveViewPolygon()
        {
            if (HaveViewPolygonEvent != null)
            {
                HaveViewPolygonEvent(this, EventArgs.Empty);
            }
        }
        void IScriptHandler.HaveShotPolygon()
        {
            if (HaveShotPolygonEvent != null)
            {
                HaveShotPolygonEvent(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
