/*
 * Connects ArcMap to an embedded image viewer. It receives the viewer's login, location,
 * view-change, export and image-loaded callbacks and draws the matching marker, footprint and view
 * region on the focus map. It also sends features from visible map layers back to the viewer as
 * overlays. Most view changes start GetViewShotPolygons, which asks the viewer for its viewport
 * and shot polygon through a chain of callbacks and then raises RaiseViewShotPolyEvent; handlers
 * on that event parse the corner strings into map geometry, redraw graphics and push overlays. The
 * polygon strings, the drawn elements, _poly and the overlay style fields are shared between these
 * steps, so their order matters, while settings, metrics, crypto and helper services are created
 * lazily and can be replaced for tests.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using ArcMap10Connect.UI;
using drawing = System.Drawing;
using ESRI.ArcGIS.Desktop.AddIns;
using NLog;
using ESRI.ArcGIS.Framework;

namespace ArcMap10Connect.ConnectAddIn {
  public partial class JallenexExtension : Extension, IJallenexExtension, IDisposable  {
    #region Constants

    /// <summary>
    /// Appended directly to Settings.WarehousePath in GetUrl.
    /// </summary>
    public const string StandardEndPoint = "index.php";

    /// <summary>
    /// Parameter names for the query built by GetQueryString; lat and lon carry the point's Y and
    /// X.
    /// </summary>
    internal const string LatitudeQuery = "lat";
    internal const string LongitudeQuery = "lon";
    internal const string NodeIdQuery = "nodeId";
    internal const string ProductNameQuery = "productname";
    internal const string AppIdQuery = "appid";
    internal const string TimestampQuery = "ts";
    internal const string SignatureQuery = "ds";

    /// <summary>
    /// Sent as the appid parameter value in GetQueryString.
    /// </summary>
    internal const string AppId = "ARCMAP_VERTICAL";

    #endregion

    #region Member Variables
    
    /// <summary>
    /// Static so GetExtension can hand the single instance to callers that hold no reference to it;
    /// the constructor and SetTestExtension set it.
    /// </summary>
    private static IJallenexExtension _extension;
    internal IDockableWindow _imageViewerDockableWindow;
    internal IImageViewerWindow _imageViewerWindow;
    private ISettingsManager _settingsManager;
    private ITermsAndConditions _termsAndConditions;
    private ICrypto _cryptoProvider;
    private IMetricsRecorder _metricsRecorder;

    /// <summary>
    /// Raw shot polygon text from the viewer, expected as eight comma-separated numbers (four
    /// lat/lon corners); it starts empty and is cleared at the start of each polygon request.
    /// </summary>
    private string _strShotPolygon = "";
    /// <summary>
    /// Raw viewport text in the same eight-value form; GetViewShotPolygons resets it to empty.
    /// </summary>
    private string _strViewPort;

    /// <summary>
    /// Footprint geometry in map coordinates, rebuilt by GetShotPoly, DetermineMapFeatures and
    /// GetShotPolygon; RefreshMarkerAndFootprints only redraws when it is set.
    /// </summary>
    private IGeometry _poly;
    /// <summary>
    /// Graphic elements currently on the map; each one is deleted before it is replaced, so at most
    /// one of each is shown.
    /// </summary>
    private IElement _viewPrint;
    private IElement _footPrint;
    private IElement _marker;

    /// <summary>
    /// Visible layers found in the latest MarkOverlays pass, including visible children of group
    /// layers.
    /// </summary>
    private int _visibleLayerCount;
    #endregion

    private ISpatialConverter _converter;
    private IImageExporter _imageExporter;
    private IUpdateChecker _updateChecker;
    private IMapSynchronizer _mapSynchronizer;
    private ProgressBarForm _progressBar;
    /// <summary>
    /// Busy flag for the polygon request chain; while it is set, GetViewShotPolygons starts no new
    /// request unless the last one is more than five seconds old.
    /// </summary>
    private bool _gettingPolygons;
    /// <summary>
    /// Ensures ImageNavImageLoadedEventHandler is subscribed only once.
    /// </summary>
    private bool _imageLoadedHandlerAdded;

    // Overlay style sent with each CreateMyOverlay call
    private string _lineColor;
    /// <summary>
    /// These style fields hold the values of the last feature read by ProcessLayerAnnotations, and
    /// MarkOverlays sends them with the whole batch for a layer.
    /// </summary>
    private string _lineWeight;
    private string _lineOpacity;
    private string _fillColor;
    private string _fillOpacity;
    private string _lineVisible;
    private string _layerType;

    /// <summary>
    /// Set once the unsupported-layer message box has been shown in this session.
    /// </summary>
    private bool _isSDCLayers;

    internal ILogger _logger;
    private ITransformEvents_Event _transformEvents;

    public ISettingsForm SettingsForm { get; set; }

    public IDockableWindow ImageViewerDockableWindow { 
      get { return _imageViewerDockableWindow; } }

    public IImageViewerWindow ImageViewerWindow { 
      get { return _imageViewerWindow; } }

    public bool ImageViewerInitialized { get; private set; }

    public virtual string ProductName {
      get {
        // Reads the AssemblyProduct attribute of the executing assembly on every call.
        AssemblyProductAttribute productAttr = (AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false);
        return productAttr.Product;
      }
    }

    public ISettingsManager Settings {
      get {
        // Created and loaded on first use. _settingsManager is assigned before MetricsRecorder is
        // touched, so when the MetricsRecorder getter reads Settings.OptOutMetrics it gets this
        // same manager instead of recursing.
        if (_settingsManager == null) {
          _settingsManager = new SettingsManager();
          _settingsManager.LoadSettingsFile();
          // Metrics are enabled exactly when the user has not opted out.
          MetricsRecorder.MetricsEnabled = !_settingsManager.OptOutMetrics;
        }
        return _settingsManager;
      }
    }

    /// <summary>
    /// Replaces the manager, so later reads of Settings skip the file load and the metrics setup.
    /// </summary>
    internal void SetTestSettingsManager(ISettingsManager testSettingsManager) {
      _settingsManager = testSettingsManager;
    }

    private IToggleButton _activeButton;

    public ITermsAndConditions TermsAndConditions {
      // The null-coalescing assignment creates the object on first read; the constructor already
      // sets one, so this only takes effect after a test setter passes null.
      get { return _termsAndConditions ?? (_termsAndConditions = new TermsAndConditions()); }
    }

    internal void SetTestTermsAndConditions(ITermsAndConditions testTermsAndConditions) {
      _termsAndConditions = testTermsAndConditions;
    }

    public ICrypto CryptoProvider {
      get { return _cryptoProvider ?? (_cryptoProvider = new Crypto()); }
    }

    public void SetTestCryptoProvider(ICrypto cryptoProvider) {
      _cryptoProvider = cryptoProvider;
    }

    public IMetricsRecorder MetricsRecorder {
      get {
        if (_metricsRecorder == null) {
          // The enabled state comes from Settings, which may load the settings file if that has
          // not happened yet.
          _metricsRecorder = new MetricsRecorder {
            MetricsEnabled = !Settings.OptOutMetrics
          };
        }
        return _metricsRecorder;
      }
    }

    public bool GdalDriverAvailable { get; private set; }

    public void SetTestMetricsRecorder(IMetricsRecorder metricsRecorder) {
      _metricsRecorder = metricsRecorder;
    }

    internal ISpatialConverter Converter {
      get {
        if (_converter == null) {
          _converter = new SpatialConverter();
        }
        return _converter;
      }
      set { _converter = value; }
    }

    internal IImageExporter ImageExporter {
      get {
        if (_imageExporter == null) {
          _imageExporter = new ImageExporter();
        }
        return _imageExporter;
      }
      set { _imageExporter = value; }
    }

    internal IUpdateChecker UpdateChecker {
      // Created on first read with default application info and an HTTP wrapper; the setter lets
      // tests supply another checker.
      get { return _updateChecker ?? (_updateChecker = new UpdateChecker(new ApplicationInfo(), new HttpWrapper())); }
      set { _updateChecker = value; }
    }

    internal IMapSynchronizer MapSynchronizer {
      get {
        if (_mapSynchronizer == null) {
          _mapSynchronizer = new MapSynchronizer();
        }
        return _mapSynchronizer;
      }
      set { _mapSynchronizer = value; }
    }

    public Boolean IsCoordToolActive { get; set; }

    /// <summary>
    /// Raised by NotifyViewShotDelegates when a polygon request finishes; its handlers read
    /// _strViewPort and _strShotPolygon.
    /// </summary>
    public event EventHandler RaiseViewShotPolyEvent;

    public JallenexExtension() {
      // Registers this instance for GetExtension, so the ArcMap lookup there is only needed when
      // no instance has been constructed.
      _extension = this;
      _termsAndConditions = new TermsAndConditions();
      _logger = LoggingConfiguration.GetLogger();
    }

    internal static IJallenexExtension GetExtension() {
      // Falls back to ArcMap's extension lookup by CLSID; the explicit cast throws if the found
      // object is of another type.
      if (_extension == null) {
        UID uid = new UIDClass {Value = ThisAddIn.IDs.JallenexExtension};
        _extension = (JallenexExtension)ArcMap.Application.FindExtensionByCLSID(uid);
      }
      return _extension;
    }

    internal static void SetTestExtension(IJallenexExtension testExtension) {
      // The replaced extension is disposed before the test instance takes its place.
      if(_extension != null) {
        _extension.Dispose();
      }
      _extension = testExtension;
    }

    protected override void OnStartup() {
      try {
        // Any failure here, including in the event wiring below, is logged and reported through
        // ProcessUnhandledException and leaves the remaining subscriptions undone.
        MetricsRecorder.Start();

        // get a reference to the image viewer window
        UID guid = new UIDClass { Value = ThisAddIn.IDs.ViewerDockableWindow };
        // The dockable window controls visibility, while the add-in implementation fetched next
        // gives access to the embedded viewer.
        _imageViewerDockableWindow = ArcMap.DockableWindowManager.GetDockableWindow(guid);
        _imageViewerWindow = AddIn.FromID<ViewerDockableWindow.AddinImpl>(ThisAddIn.IDs.ViewerDockableWindow);
        // Stays false until InitializeImageViewer finishes.
        ImageViewerInitialized = false;

        WireDocumentEvents();

        // register to image viewer events
        ImageViewerWindow.ImageViewer.LoginPageInitEvent += LoginPageInit;
        ImageViewerWindow.ImageViewer.LoginPageSubmitEvent += LoginPageSubmit;
        ImageViewerWindow.ImageViewer.LocationEvent += LocationEvent;
        ImageViewerWindow.ImageViewer.RotateMapEvent += RotateMapEventHandler;
        ImageViewerWindow.ImageViewer.EnableAddImage += EnableAddImageHandler;
        ImageViewerWindow.ImageViewer.ViewUpdatedEvent += ViewUpdated;
        ImageViewerWindow.ImageViewer.MarkViewPolygon += MarkViewPolygon;
        ImageViewerWindow.ImageViewer.ExportImage += ExportImageHandler;
        ImageViewerWindow.ImageViewer.HaveViewPolygonEvent += HaveViewPolygon;
        ImageViewerWindow.ImageViewer.HaveShotPolygonEvent += HaveShotPolygon;
        // ImageLoadedEvent, ViewUpdatedEvent and MarkViewPolygon each start a polygon request;
        // HaveViewPolygonEvent and HaveShotPolygonEvent are the answers that complete it.
        ImageViewerWindow.ImageViewer.ImageLoadedEvent += ImageLoadedEvent;
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void HideImageViewer() {
      _imageViewerDockableWindow.Show(false);
    }

    public void CheckForGdalDriver() {
      try {
        EnvironmentInfo envInfo = new EnvironmentInfo();
        // The driver file is looked for in the ArcMap GDAL plugins folder reported by
        // EnvironmentInfo.
        String gdalDriverFilename = System.IO.Path.Combine(envInfo.GetArcMapGdalPluginsFolder(), "gdal_PICT.dll");

        GdalDriverAvailable = System.IO.File.Exists(gdalDriverFilename);
      } catch (ArgumentException) {
        // when environment variable for installation of gdal driver is not found
        GdalDriverAvailable = false;
      }
    }

    protected override void OnShutdown() {
      try {
        MetricsRecorder.Stop();
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    /// <summary>
    /// Hides the viewer, removes the graphics and deactivates the coordinate tool, so nothing is
    /// redrawn on the closing document.
    /// </summary>
    private bool OnDocumentClosing() {
      try {
        HideImageViewer();
        ClearMarkerAndFootprints();
        IsCoordToolActive = false;
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
      return false; // allow closing
    }

    public void ClearMarkerAndFootprints() {
      // Elements are removed from the focus map's graphics container, which is where
      // DetermineMapFeatures and MarkPolygon add them.
      IGraphicsContainer gfxContainer = (IGraphicsContainer)ArcMap.Document.FocusMap;
      Boolean changed = false;

      if (_marker != null) {
        gfxContainer.DeleteElement(_marker);
        _marker = null;
        changed = true;
      }

      if (_footPrint != null) {
        gfxContainer.DeleteElement(_footPrint);
        _footPrint = null;
        changed = true;
      }

      if (_viewPrint != null) {
        gfxContainer.DeleteElement(_viewPrint);
        _viewPrint = null;
        changed = true;
      }

      // One partial refresh of the graphics phase covers all removals, and none happens when
      // nothing was removed.
      if (changed) {
        ArcMap.Document.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
      }
    }

    public void RefreshMarkerAndFootprints() {
      // Only redraws once a footprint exists: the shot polygon is rebuilt from the last stored
      // text, and the view region is refreshed by a new polygon request through MarkViewPolygon.
      if (_poly != null) {
        GetShotPoly();
        MarkPolygon(_poly);
        MarkViewPolygon(null, null);
      }
    }

    public void BeginExportImage() {
      // The progress form must exist before ExportWithTrailers is called, because
      // SetProgressBarValue and ExportImageHandler update or close it.
      _progressBar = new ProgressBarForm();
      _progressBar.Show();
      SetProgressBarValue(10);
      ImageViewerWindow.ImageViewer.ExportWithTrailers();
    }

    private void ExportImageHandler(object sender, ExportImageEventArgs args) {
      try {
        // Writes the image named by the viewer from its URL, then closes the progress form; on
        // failure the form is also closed before the error is reported.
        ImageExporter.ExportImage(args.ImageName, args.ImageUrl);
        _progressBar.Close();
      } catch (Exception e) {
        if (_progressBar != null) {
          _progressBar.Close();
        }
        ProcessUnhandledException(e);
      }
    }

    public void SetProgressBarValue(int value) {
      // Valid only after BeginExportImage has created the form.
      _progressBar.ShowProgress(value);
    }

    private void OnMapVisibleBoundsUpdated(IDisplayTransformation sender, bool sizeChanged) {
      // Only the visible bounds of the map's display transformation are passed on, and only when
      // SyncImageToMap is on.
      if (Settings.SyncImageToMap) {
        MapSynchronizer.SyncImageToMap(sender.VisibleBounds);
      }
    }

    private void OnSelectionChanged() {
      try {
        // Selection changes only matter in overlay-selected mode, where MarkOverlays(true) resends
        // just the selected features.
        if (Settings.OverlaySelected) {
          MarkOverlays(true);
        }
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void HaveShotPolygon(Object sender, EventArgs args) {
      try {
        // Last step of a polygon request. A null answer keeps whatever _strShotPolygon holds,
        // which is empty once GetViewShotPolygons has cleared it.
        object shotPolygon = ImageViewerWindow.ImageViewer.GetMyShotPolygon();
        if (shotPolygon != null) {
          _strShotPolygon = shotPolygon.ToString();
        }
        NotifyViewShotDelegates();
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
      // Cleared outside the try, so the busy flag is released even when reading or notifying
      // fails.
      _gettingPolygons = false;
    }

    public void DisplaySettingsForm() {
      // The form and its event wiring are created once and reused, so the handlers are never
      // attached twice.
      if (SettingsForm == null) {
        SettingsForm = new SettingsForm();
        SettingsForm.SettingsChanged += OnSettingsChanged;
        SettingsForm.CheckForUpdatesEvent += OnCheckForUpdatesEvent;
      }
      if (!SettingsForm.Visible) {
        SettingsForm.Activate();
        // ShowDialog is modal, so BringToFront runs only after the dialog closes.
        SettingsForm.ShowDialog();
        SettingsForm.BringToFront();
      }
    }

    private void OnSettingsChanged(object sender, EventArgs args) {
      try {
        // Null args are ignored; only a real change reloads the settings and updates the viewer.
        if (args == null) return;

        _logger.Trace("EVENT SettingsChanged");
        Settings.LoadSettingsFile();

        MetricsRecorder.IncrementCounter("SettingsUpdateCount");
        MetricsRecorder.SetSettings(Settings.SettingsArray);

        // The three overlay modes are checked independently; in overlay-none mode the viewer is
        // only asked to render what it already has.
        if (Settings.OverlayAll) {
          MarkOverlays(false);
        }
        if (Settings.OverlaySelected) {
          MarkOverlays(true);
        }
        if (Settings.OverlayNone) {
          ImageViewerWindow.ImageViewer.RenderAllOverlays();
        }

        ImageViewerWindow.ImageViewer.SetUnits(Settings.Units);
        ImageViewerWindow.ImageViewer.SetExtractOptions(Settings.RemoveExtractedOverlays, Settings.ExtractType, Settings.RemoveExtractedCompass, Settings.RemoveExtractedShotDate);

        if (Settings.DisplayCountourLines) {
          // A Units value of 1 means feet and any other value means meters; major contour lines
          // are drawn at width 2 and minor ones at width 1.
          string units = Settings.Units == 1 ? "feet" : "meters";
          ImageViewerWindow.ImageViewer.SetContours(units, Settings.MajorDistance, Settings.MajorColor, 2, Settings.MinorDistance, Settings.MinorColor, 1);
          ImageViewerWindow.ImageViewer.ShowContours();
        } else { ImageViewerWindow.ImageViewer.HideContours(); }

        if (Settings.DisplayCompass) { ImageViewerWindow.ImageViewer.ShowCompass(); } else { ImageViewerWindow.ImageViewer.HideCompass(); }
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    public void DisplayImageViewer() {
      if (!ImageViewerDockableWindow.IsVisible()) {
        ImageViewerDockableWindow.Show(true);
      }
    }

    public bool EnforceTermsAndConditions() {
      // Uses the field directly, so it follows any instance installed with
      // SetTestTermsAndConditions.
      return _termsAndConditions.EnforceTermsAndConditions();
    }

    private Boolean _checkUpdatesDone;

    public virtual void CheckForUpdates() {
      // Runs at most once per session and only when CheckUpdates is on; the flag is set before the
      // check, so a failing check is not retried.
      if (Settings.CheckUpdates && !_checkUpdatesDone) {
        _checkUpdatesDone = true;
        try {
          if (UpdateChecker.IsNewVersionAvailable()) {
            CustomMessageBox msgBox = new CustomMessageBox {TopMost = true};
            string versionMsg = string.Format("{0} {1}", Properties.Resources.NewVersion, UpdateChecker.LatestVersion);
            msgBox.msglabel1.Text = string.Format("{0}\n\n{1}", Properties.Resources.NewVersionAvailable1, versionMsg);
            string howToUpgrade = String.Format(Properties.Resources.HowToUpgrade, Properties.Resources.ContactPhone, Properties.Resources.DownloadLink);
            // The clickable part of the message runs from the first "http" to the next space; for
            // example, with "http" at index 20 and the next space at 45, the link covers 25
            // characters.
            int startIndex = howToUpgrade.IndexOf("http", StringComparison.OrdinalIgnoreCase);
            int linkLength = howToUpgrade.IndexOf(" ", startIndex, StringComparison.OrdinalIgnoreCase) - startIndex;
            msgBox.msglabel2.Text = howToUpgrade;
            msgBox.msglabel2.Links.Add(startIndex, linkLength, Properties.Resources.DownloadLink);
            msgBox.Show();
          }
        } catch (Exception ex) {
          // Failures are only logged and no message is shown.
          _logger.Warn("Error checking for updates.", ex);
        }
      }
    }

    public void OnCheckForUpdatesEvent(object sender, EventArgs args) {
      try {
        // Unlike CheckForUpdates, this runs on each request from the settings form and reports
        // every outcome, errors included, in the form.
        if (UpdateChecker.IsNewVersionAvailable()) {
          SettingsForm.SetCheckForUpdatesResponse(string.Format("{0} {1}", Properties.Resources.NewVersionAvailable2, UpdateChecker.LatestVersion));
        } else {
          SettingsForm.SetCheckForUpdatesResponse(Properties.Resources.UpToDate);
        }
      } catch (Exception) {
        SettingsForm.SetCheckForUpdatesResponse(Properties.Resources.ErrorCheckingVersion);
      }
    }

    public virtual void MarkLocationOnMap(Coord2D<int> mapPoint) {
      // mapPoint is in screen pixels and is turned into map coordinates with the display
      // transformation.
      Boolean changed = false;

      IGraphicsContainer gfxContainer = (IGraphicsContainer)ArcMap.Document.ActiveView;
      // The old marker reference is dropped even if deleting it fails.
      if (_marker != null) {
        try {
          gfxContainer.DeleteElement(_marker);
          changed = true;
          _marker = null;
        } catch (Exception) {
          _marker = null;
        }
      }

      // The marker is drawn only when location display is enabled and the coordinate tool is
      // active; otherwise this call only removes the old one.
      if (Settings.DisplayLocation && IsCoordToolActive) {
        IScreenDisplay screenDisplay = ArcMap.Document.ActiveView.ScreenDisplay;
        IDisplayTransformation map2display = screenDisplay.DisplayTransformation;
        TextElementClass markerText = new TextElementClass();
        _marker = markerText;
        markerText.Text = Settings.CalloutText;

        IFormattedTextSymbol markerTextSymbol = new TextSymbolClass();
        ICallout callout = new BalloonCalloutClass();
        markerTextSymbol.Background = (ITextBackground)callout;

        // Two map points are computed from pixels: one 50 pixels right of and 50 pixels above the
        // location (screen Y grows downwards), and one at the location itself for the callout
        // anchor.
        IPoint anchor = map2display.ToMapPoint(mapPoint.X + 50, mapPoint.Y - 50);
        IPoint markPoint = map2display.ToMapPoint(mapPoint.X, mapPoint.Y);
        anchor.PutCoords(anchor.X, anchor.Y);
        _marker.Geometry = anchor;
        anchor.PutCoords(markPoint.X, markPoint.Y);
        callout.AnchorPoint = anchor;
        markerText.Symbol = markerTextSymbol;

        // Added at z-order 0 and activated on the screen display before it can draw.
        gfxContainer.AddElement(_marker, 0);
        _marker.Activate(screenDisplay);
        changed = true;
        IBarrierProperties labelCollisionBarrierProps = ArcMap.Document.FocusMap.BasicGraphicsLayer as IBarrierProperties;
        // The label weight from settings is put on the basic graphics layer's barrier properties;
        // the footprint and view region do the same.
        labelCollisionBarrierProps.Weight = Settings.LabelWeight;
      }

      if (changed) {
        ArcMap.Document.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
      }
    }

    public virtual string GetUrl() {
      // No separator is inserted, so WarehousePath must end with one; a path ending in "/" gives a
      // URL ending in "/index.php".
      return Settings.WarehousePath + StandardEndPoint;
    }

    public void NavigateToUrl(string url) {
      ImageViewerWindow.ImageViewer.NavigateToUrl(url);
    }

    public void InitializeImageViewer() {
      // Order matters: view events are wired only after the navigator exists, and the viewer is
      // marked initialized last.
      WaitForImageNavigator();
      WireViewEvents();
      DisplayImageViewer();
      ImageViewerInitialized = true;
    }

    private void WaitForImageNavigator() {
      // Pumps the Windows message loop while the viewer reports false, blocking the caller until
      // the navigator is ready; any other answer, null included, ends the wait.
      while (Equals(ImageViewerWindow.ImageViewer.HaveImageNav(), false)) {
        Application.DoEvents();
      }
    }

    public void SetApplicationStatusMessage(string message) {
      // Writes to pane 0 of the ArcMap status bar.
      ArcMap.Application.StatusBar.set_Message(0, message);
    }

    public void SetLeftViewerStatusMessage(string message) {
      ImageViewerWindow.SetLeftStatusMessage(message);
    }

    public void SetRightViewerStatusMessage(string message) {
      ImageViewerWindow.SetRightStatusMessage(message);
    }

    public string GetQueryString(IPoint latLong) {
      UrlBuilder queryString = new UrlBuilder();
      // Invariant culture keeps a dot as the decimal separator whatever the locale; Y goes to lat
      // and X to lon, so a point with X=-122.3 and Y=47.6 gives lat 47.6 and lon -122.3.
      queryString.AddQueryParameter(LatitudeQuery, latLong.Y.ToString(CultureInfo.InvariantCulture));
      queryString.AddQueryParameter(LongitudeQuery, latLong.X.ToString(CultureInfo.InvariantCulture));
      queryString.AddQueryParameter(NodeIdQuery, Settings.NodeId);
      queryString.AddQueryParameter(ProductNameQuery, ProductName);
      queryString.AddQueryParameter(AppIdQuery, AppId);

      return queryString.Query;
    }

    public void GoToLocation(IPoint latLong) {
      ImageViewerWindow.ImageViewer.GoToLocation(latLong);
    }

    public void SetActiveButton<T>(string name, string id) where T : class  {
      try {
        // The previously active button is deselected first, so only one add-in toggle shows as
        // selected.
        if (_activeButton != null) {
          _activeButton.Selected = false;
        }
        // The cast fails if the add-in with this id is not a toggle button; the error is then
        // logged and no tool is set.
        _activeButton = (IToggleButton)AddIn.FromID<T>(id);
        _activeButton.Selected = true;
        InvokeTool(name);
      } catch (Exception e) {
        _logger.Error("Error setting active button:", e);
      }
    }

    public void InvokeTool(string name) {
      ImageViewerWindow.ImageViewer.SetTool(name);
    }

    public void LogOut() {
      ImageViewerWindow.ImageViewer.LogOut();
    }

    public void ClearAnnotations() {
      ImageViewerWindow.ImageViewer.ClearAnnotations();
    }

    public void LoginPageInit(object sender, EventArgs args) {
      try {
        // Remember-me is compared without regard to case. When it is on, credentials are sent only
        // if a user name or password is stored, and a missing password is sent as empty; when it
        // is off, all three fields are blanked.
        if (string.Compare(Settings.RememberMe, "true", StringComparison.OrdinalIgnoreCase) == 0) {
          if ((Settings.UserName != null) || (Settings.Password != null)) {
            if (Settings.Password != null) {
              Crypto crypto = new Crypto();
              // The stored password stays encrypted in settings and is decrypted just before it
              // goes to the login page script.
              string password = crypto.Decrypt(Settings.Password);
              ImageViewerWindow.ImageViewer.ExecuteBrowserScript("SetLoginParams", Settings.UserName, password, "true");
            } else {
              ImageViewerWindow.ImageViewer.ExecuteBrowserScript("SetLoginParams", Settings.UserName, "", "true");
            }
          }
        } else {
          ImageViewerWindow.ImageViewer.ExecuteBrowserScript("SetLoginParams", "", "", "");
        }
      } catch (Exception ex) {
        ProcessUnhandledException(ex);
      }
    }

    public void LoginPageSubmit(object sender, LoginPageSubmitEventArgs args) {
      try {
        // The raw flag is stored as given; only "true", in any case, keeps the credentials, and
        // the password is encrypted before storage.
        Settings.RememberMe = args.RememberMe;
        if (string.Compare(args.RememberMe, "true", StringComparison.OrdinalIgnoreCase) == 0) {
          Crypto crypto = new Crypto();
          string password = crypto.Encrypt(args.Password);
  
          Settings.UserName = args.UserName;
          Settings.Password = password;
        } else {
          // Turning remember-me off wipes the stored user name and password.
          Settings.UserName = "";
          Settings.Password = null;
        }

        // Settings are saved on every submit, whatever the flag.
        Settings.SaveSettingsFile();
      } catch (Exception ex) {
        ProcessUnhandledException(ex);
      }
    }

    public void LocationEvent(object sender, LocationEventArgs location) {
      try {
        // Coordinates hold longitude in X and latitude in Y; the map point is then turned into
        // screen pixels for the marker.
        Coord2D<double> latlng = location.Coordinates;
        IPoint point = Converter.LatLongToMapPoint(latlng.Y, latlng.X, 0, null);
        Coord2D<int> mapPoint = Converter.MapPointToPixel(point);
        MarkLocationOnMap(mapPoint);
        // The status bar shows the raw shot polygon text from the last request.
        SetApplicationStatusMessage(_strShotPolygon);
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    public void ImageLoadedEvent(object sender, EventArgs args) {
      try {
        // Forces a fresh polygon request for the new image, even if an earlier one is still
        // pending.
        _gettingPolygons = false;

        if (!_imageLoadedHandlerAdded) {
          // This subscription is never removed, so ImageNavImageLoadedEventHandler runs on every
          // later polygon notification, not just after image loads.
          _imageLoadedHandlerAdded = true;
          RaiseViewShotPolyEvent += ImageNavImageLoadedEventHandler;
        }
        GetViewShotPolygons();
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void ImageNavImageLoadedEventHandler(object sender, EventArgs args) {
      try {
        // Reapplies the extract and compass options for the new image before drawing features;
        // unlike the view-update handler, it draws overlays even in image-only mode.
        ImageViewerWindow.ImageViewer.SetExtractOptions(Settings.RemoveExtractedOverlays, Settings.ExtractType, Settings.RemoveExtractedCompass, Settings.RemoveExtractedShotDate);
        if (Settings.DisplayCompass) { ImageViewerWindow.ImageViewer.ShowCompass(); } else { ImageViewerWindow.ImageViewer.HideCompass(); }
        DetermineMapFeatures();
        DrawOverlays();
      }

      catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void RotateMapEventHandler(object sender, EventArgs args) {
      try {
        RotateMap();
      }
      catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void EnableAddImageHandler(Object sender, EnableAddImageEventArgs args) {
      try {
        // The viewer signals that an image can be added, which enables the add-data tool.
        AddDataTool adt = AddIn.FromID<AddDataTool>(ThisAddIn.IDs.AddDataTool);
        adt.Enabled = true;
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void ViewUpdated(object sender, EventArgs args) {
      try {
        // One-shot subscription: the handler removes itself when the request completes.
        RaiseViewShotPolyEvent += ImageNavViewUpdatedHandler;
        GetViewShotPolygons();
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void ImageNavViewUpdatedHandler(object sender, EventArgs args) {
      try {
        // Unsubscribed first, so a later notification does not run it again.
        RaiseViewShotPolyEvent -= ImageNavViewUpdatedHandler;
        DetermineMapFeatures();
        if (!Settings.ImageOnly) { DrawOverlays(); }
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void ImageNavMarkViewPolygonHandler(object sender, EventArgs args) {
      try {
        RaiseViewShotPolyEvent -= ImageNavMarkViewPolygonHandler;
        DetermineMapFeatures();
        // Overlays are skipped in image-only mode.
        if (!Settings.ImageOnly) { DrawOverlays(); }
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void MarkViewPolygon(object sender, EventArgs args) {
      try {
        // Same one-shot pattern as ViewUpdated; RefreshMarkerAndFootprints also calls this with
        // null arguments.
        RaiseViewShotPolyEvent += ImageNavMarkViewPolygonHandler;
        GetViewShotPolygons();
      } catch (Exception e) {
        ProcessUnhandledException(e);
      }
    }

    private void HaveViewPolygon(object sender, EventArgs args) {
      try {
        // Second step of the chain. The viewport text is stored and then the shot polygon is
        // requested; only a "true" answer means HaveShotPolygon will complete the request,
        // otherwise subscribers are notified here.
        object viewPort = ImageViewerWindow.ImageViewer.GetMyViewPort();
        if (viewPort != null) {
          _strViewPort = viewPort.ToString();
          object shotPolygonAnswer = ImageViewerWindow.ImageViewer.GetShotPolygon();
          if ((shotPolygonAnswer == null) || (string.Compare(shotPolygonAnswer.ToString(), "true", StringComparison.OrdinalIgnoreCase) != 0)) { NotifyViewShotDelegates(); _gettingPolygons = false; }

        } else { NotifyViewShotDelegates(); _gettingPolygons = false; }
      } catch (Exception e) {
        ProcessUnhandledException(e);
        // The busy flag is cleared on errors so that later requests are not blocked.
        _gettingPolygons = false;
      }
    }

    private void DetermineMapFeatures() {
      // Without shot polygon text nothing is redrawn, the view region included.
      if ((_strShotPolygon == null) || (_strShotPolygon.Length <= 0)) { return; }

      if (Settings.DisplayFootprint || Settings.ZoomToPolygon) {
        if (IsCoordToolActive) {
          SetApplicationStatusMessage(_strShotPolygon);
          // The footprint is built here as a closed polyline from exactly eight values (four
          // lat/lon corners); any other count leaves an empty polyline.
          _poly = new PolylineClass();
          String[] shotLatLongPairs = _strShotPolygon.Split(',');
          if (shotLatLongPairs.Length == 8) {
            _poly = LatLongPairsToPolyline(shotLatLongPairs);
          }
        }
      }

      IPolyline viewPoly = new PolylineClass();
      IPoint viewCenter = new PointClass();
      String[] viewLatLongPairs = _strViewPort.Split(',');
      // The view region and its center come from the viewport text; if it does not hold eight
      // values, the polyline and the center stay as new empty objects.
      if (viewLatLongPairs.Length == 8) {
        viewPoly = LatLongPairsToPolyline(viewLatLongPairs);
        viewCenter = GetPolygonCenter((IPointCollection)viewPoly);
      }

      IGraphicsContainer gfxContainer = (IGraphicsContainer)ArcMap.Document.FocusMap;
      Boolean changed = false;
      // The old view region reference is dropped even when deleting it fails.
      if (_viewPrint != null) {
        try {
          gfxContainer.DeleteElement(_viewPrint);
          changed = true;
          _viewPrint = null;
        } catch (Exception) {
          _viewPrint = null;
        }
      }
      if (Settings.DisplayViewRegion && IsCoordToolActive) {
        _viewPrint = new LineElementClass { Geometry = viewPoly };
        // Added at z-order 1.
        gfxContainer.AddElement(_viewPrint, 1);
        _viewPrint.Activate(ArcMap.Document.ActiveView.ScreenDisplay);
        changed = true;
        IBarrierProperties labelCollisionBarrierProps = ArcMap.Document.FocusMap.BasicGraphicsLayer as IBarrierProperties;
        labelCollisionBarrierProps.Weight = Settings.LabelWeight;
      }

      if (Settings.SyncMapToImage) {
        // Centers the map on the middle of the view region.
        MapSynchronizer.SyncMapToImage(viewCenter);
      }

      // The remaining steps run in this order: viewer info request, zoom, footprint, rotation;
      // MarkPolygon draws the footprint from the _poly built above.
      GetImageInfo();
      ZoomToPolygon(_poly);
      MarkPolygon(_poly);
      RotateMap();

      // When the map is synced to the image, this partial refresh is skipped.
      if (!Settings.SyncMapToImage) {
        if (changed) {
          ((IActiveView)ArcMap.Document.FocusMap).PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
        }
      }
    }

    private IPoint GetPolygonCenter(IPointCollection pointCollection) {
      // The start values make any first point both the new minimum and the new maximum. The result
      // is the bounding box center, so corners (0,0), (4,0), (4,2) and (0,2) give (2,1); an empty
      // collection gives (0,0) because MaxValue and MinValue cancel.
      Coord2D<double> min = new Coord2D<double> { X = Double.MaxValue, Y = Double.MaxValue };
      Coord2D<double> max = new Coord2D<double> { X = Double.MinValue, Y = Double.MinValue };
      for (Int32 i = 0; i < pointCollection.PointCount; i++) {
        IPoint indexPoint = pointCollection.get_Point(i);
        max.X = Math.Max(max.X, indexPoint.X);
        max.Y = Math.Max(max.Y, indexPoint.Y);
        min.X = Math.Min(min.X, indexPoint.X);
        min.Y = Math.Min(min.Y, indexPoint.Y);
      }
      return new PointClass { X = (min.X + max.X) / 2.0, Y = (min.Y + max.Y) / 2.0, Z = 0 };
    }

    private IPolyline LatLongPairsToPolyline(String[] latLongPairs, ILayer layer = null) {
      // Both wrappers share one builder; only the geometry class differs.
      return LatLongPairsToClosedGeometry<IPolyline, PolylineClass>(latLongPairs, layer);
    }

    private IPolygon LatLongPairsToPolygon(String[] latLongPairs, ILayer layer = null) {
      return LatLongPairsToClosedGeometry<IPolygon, PolygonClass>(latLongPairs, layer);
    }

    private TInterface LatLongPairsToClosedGeometry<TInterface, TConcrete>(String[] latLongPairs, ILayer layer) where TConcrete : TInterface, IPointCollection, new() {
      // Values alternate latitude and longitude, so an odd count cannot form pairs and throws.
      if((latLongPairs.Length % 2) != 0) {
        throw new ArgumentException("latLongPairs must contain an even number of elements.", "latLongPairs");
      }
      IPointCollection polygon = new TConcrete();

      for (int i = 0; i < latLongPairs.Length; i+=2) {
        // Parsed with invariant culture, so a malformed number throws FormatException; each pair
        // is projected through Converter, using the layer's reference when one is given.
        double lat = Convert.ToDouble(latLongPairs[i], CultureInfo.InvariantCulture);
        double lon = Convert.ToDouble(latLongPairs[i+1], CultureInfo.InvariantCulture);
        IPoint latLongPoint = Converter.LatLongToMapPoint(lat, lon, 0, layer);
        polygon.AddPoint(latLongPoint);
      }
      // Closing repeats the first point, so eight values (four corners) give five points.
      polygon.AddPoint(polygon.get_Point(0)); // close the polygon

      return (TInterface)polygon;
    }

    private void GetImageInfo() {
      // Only sends an info request to the viewer; nothing is returned.
      ImageViewerWindow.ImageViewer.GetInfo();
    }

    private void ZoomToPolygon(IGeometry polygon) {
      // Requires both ZoomToPolygon and DisplayFootprint, and is followed by a full refresh of the
      // active view.
      if (Settings.ZoomToPolygon && Settings.DisplayFootprint) {
        IActiveView activeView = ArcMap.Document.ActiveView;
        // The extent is 110% of the polygon envelope in both directions around its center.
        IEnvelope extent = polygon.Envelope;
        extent.Expand(1.1, 1.1, true);
        activeView.Extent = extent;
        activeView.Refresh();
      }
    }

    private void MarkPolygon(IGeometry polygon) {
      // Removes the old footprint, then adds a new one only when footprint display is on and the
      // coordinate tool is active.
      IGraphicsContainer gfxContainer = (IGraphicsContainer)ArcMap.Document.FocusMap;
      Boolean changed = false;

      if (_footPrint != null) {
        try {
          // Deletion errors are ignored; the reference is dropped anyway and a refresh still
          // follows.
          gfxContainer.DeleteElement(_footPrint);
        } catch (Exception) {}

        changed = true;
        _footPrint = null;
      }

      if (Settings.DisplayFootprint && IsCoordToolActive) {
        _footPrint = new LineElement();
        _footPrint.Geometry = polygon;
        gfxContainer.AddElement(_footPrint, 0);
        _footPrint.Activate(ArcMap.Document.ActiveView.ScreenDisplay);
        changed = true;
        IBarrierProperties labelCollisionBarrierProps = ArcMap.Document.FocusMap.BasicGraphicsLayer as IBarrierProperties;
        labelCollisionBarrierProps.Weight = Settings.LabelWeight;
      }

      if (changed) {
        ArcMap.Document.ActiveView.PartialRefresh(esriViewDrawPhase.esriViewGraphics, null, null);
      }
    }

    private void RotateMap() {
      // The rotation changes only while the coordinate tool is active.
      if (IsCoordToolActive) {
        double mapRotation = 0;
        string imageOrientation = ImageViewerWindow.ImageViewer.GetImageOrient();
        // Maps the orientation letter to a rotation in degrees: "E" gives 90, "S" 180 and "W" 270,
        // while "N", "O" and any other value give 0.
        switch (imageOrientation) {
          case "N":
            mapRotation = 0;
            break;
          case "S":
            mapRotation = 180;
            break;
          case "E":
            mapRotation = 90;
            break;
          case "W":
            mapRotation = 270;
            break;
          case "O":
            mapRotation = 0;
            break;
        }

        // The rotation is applied only when RotateMap is on, and the map is then fully refreshed.
        if (Settings.RotateMap) {
          IActiveView av = (IActiveView)ArcMap.Document.FocusMap;
          IScreenDisplay sd = av.ScreenDisplay;
          sd.DisplayTransformation.Rotation = mapRotation;
          av.Refresh();
        }
      }
    }

    private void DrawOverlays() {
      // Uses the same mode checks as OnSettingsChanged.
      if (Settings.OverlayAll) {
        MarkOverlays(false);
      }
      if (Settings.OverlaySelected) {
        MarkOverlays(true);
      }
      if (Settings.OverlayNone) {
        ImageViewerWindow.ImageViewer.RenderAllOverlays();
      }
    }

    /// <summary>
    /// Holds the lat/lon values of the feature being read; each finished list goes into
    /// _myFeaturesArray and a new list is started, so stored lists are not changed later.
    /// </summary>
    private ArrayList _myPointsArray = new ArrayList();
    private ArrayList _myFeaturesArray = new ArrayList();

    private void MarkOverlays(bool selection) {
      // An intersects filter whose geometry is reset for each layer, because the polygon is
      // projected using that layer's reference.
      ISpatialFilter spatialFilter = new SpatialFilterClass {SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects};
      _visibleLayerCount = 0;
      IMap focusMap = ArcMap.Document.FocusMap;

      // iterate through map layers
      for (int i = 0; i < focusMap.LayerCount; i++) {

        // set up spatial filter for current layer
        if (Settings.ImageOnly) {
          // Image-only mode filters by the shot polygon, which also overwrites _poly; otherwise
          // the view polygon is used.
          spatialFilter.Geometry = GetShotPolygon(focusMap.get_Layer(i));
        } else {
          spatialFilter.Geometry = GetViewPolygon(focusMap.get_Layer(i));
        }

        if (focusMap.get_Layer(i).Visible) { _visibleLayerCount++; }
        // Fills _myFeaturesArray with the features of this layer; for a group layer, visible
        // children are sent inside the call instead.
        ProcessLayerAnnotations(focusMap.get_Layer(i), spatialFilter, selection);

        // if there's something overlay it on the image
        if (_myFeaturesArray.Count > 0) {
          // One overlay per top-level layer, carrying the style fields left by its last feature.
          ImageViewerWindow.ImageViewer.CreateMyOverlay(_myFeaturesArray, _lineColor, _lineWeight, _lineOpacity, _fillColor, _fillOpacity, Settings.OverlayNone, _lineVisible, _layerType);
          // clear the features array
          _myFeaturesArray.Clear();
        }
      }

      // Optimization to force flush of the overlay objects to the image
      if ((focusMap.LayerCount >= 1) && (!Settings.OverlayNone)) {
        ImageViewerWindow.ImageViewer.RenderAllOverlays();
      }

      // record the highest visible layer count
      try {
        // Keeps the highest visible layer count seen: with 3 stored and 5 visible now, the counter
        // becomes 5; with 2 visible it stays at 3.
        int layerCount = MetricsRecorder.GetCounter("LayerCount");
        if (_visibleLayerCount > layerCount) {
          MetricsRecorder.SetCounter("LayerCount", _visibleLayerCount);
        }
      } catch (InvalidOperationException) {/* thrown when metrics vault isn't open */} catch (Exception e) {
        // Any other metrics failure is only logged.
        _logger.Error("Metrics call failed:", e);
      }
    }

    /// <summary>
    /// Time at which the last request started, used for the five-second timeout.
    /// </summary>
    private DateTime _getPolyTime = DateTime.Now;

    private void GetViewShotPolygons() {
      if (_gettingPolygons) {
        // The timeout check uses TimeSpan components: 7 s elapsed gives Seconds 7 and clears the
        // flag, while 5.9 s gives Seconds 5 and the request stays pending; any whole minute, hour
        // or day also clears it.
        TimeSpan timeSpan = DateTime.Now - _getPolyTime;
        if ((timeSpan.Days > 0) || (timeSpan.Hours > 0) || (timeSpan.Minutes > 0) || (timeSpan.Seconds > 5)) { _gettingPolygons = false; }
      }

      if (!_gettingPolygons) {
        // Both strings are cleared so that handlers never see polygons from an earlier request.
        _gettingPolygons = true;
        _getPolyTime = DateTime.Now;
        _strViewPort = "";
        _strShotPolygon = "";
        try {
          // First step of the chain; a "true" answer means HaveViewPolygon will be called back.
          object loaded = ImageViewerWindow.ImageViewer.GetViewPort();
          // A null or non-"true" result means no "have polygon" callback will come, so subscribers
          // are notified here and the busy flag is cleared at once.
          if ((loaded == null) || (string.Compare(loaded.ToString(), "true", StringComparison.OrdinalIgnoreCase) != 0)) {
            NotifyViewShotDelegates();
            _gettingPolygons = false;
          }
        } catch (Exception) { _gettingPolygons = false; }
      }
    }

    private void GetShotPoly() {
      // Builds the footprint as a closed polygon, unlike DetermineMapFeatures, which builds a
      // polyline; nothing changes unless footprint or zoom is on and the coordinate tool is
      // active.
      if (Settings.DisplayFootprint || Settings.ZoomToPolygon ) {
        if (IsCoordToolActive) {
          _poly = new PolygonClass();
          SetApplicationStatusMessage(_strShotPolygon);
          String[] shotLatLongPairs = _strShotPolygon.Split(',');
          if (shotLatLongPairs.Length == 8) {
            _poly = LatLongPairsToPolygon(shotLatLongPairs);
          }
        }
      }
    }

    private IGeometry GetShotPolygon(ILayer layer) {
      // Always replaces _poly, so MarkOverlays in image-only mode leaves the footprint projected
      // for the last layer it processed.
      _poly = new PolygonClass();
      String[] shotLatLongPairs = _strShotPolygon.Split(',');
      if (shotLatLongPairs.Length == 8) {
        _poly = LatLongPairsToPolygon(shotLatLongPairs, layer);
      }
      return _poly;
    }

    private IGeometry GetViewPolygon(ILayer layer) {
      IGeometry viewPoly = new PolygonClass();
      // Null or non-eight-value text gives an empty polygon.
      if (_strViewPort != null) {
        String[] viewLatLongPairs = _strViewPort.Split(',');
        if (viewLatLongPairs.Length == 8) {
          viewPoly = LatLongPairsToPolygon(viewLatLongPairs, layer);
        }
      }
      return viewPoly;
    }

    private void ProcessLayerAnnotations(ILayer featLayer, ISpatialFilter spatialFilter, bool selection) {
      IFeatureCursor featureCursor = null;

      // Hidden layers are skipped entirely, including all children of a hidden group.
      if (featLayer.Visible) {
        // Recurse through child layers in group layers
        // Check for group layer first else won't recurse!
        if (featLayer is IGroupLayer) {
          // Check child layers
          ICompositeLayer compositeLayer = (ICompositeLayer)featLayer;
          // Each visible child is counted, processed recursively and sent as its own overlay, and
          // the shared feature list is cleared after each one.
          for (int i = 0; i < compositeLayer.Count; i++) {
            if (compositeLayer.get_Layer(i).Visible) {
              _visibleLayerCount++;
              ProcessLayerAnnotations(compositeLayer.get_Layer(i), spatialFilter, selection);
              // if there's something overlay it on the image
              ImageViewerWindow.ImageViewer.CreateMyOverlay(_myFeaturesArray, _lineColor, _lineWeight, _lineOpacity, _fillColor, _fillOpacity, Settings.OverlayNone, _lineVisible, _layerType);
              // clear the features array
              _myFeaturesArray.Clear();
            }
          }
        } else {
          IFeatureLayer fLayer;
          // not every layer can be treated as a feature layer
          try {
            // The explicit cast throws for layers that are not feature layers; those are treated
            // as null and skipped by the checks below.
            fLayer = (IFeatureLayer) featLayer;
          } catch (Exception) {
            fLayer = null;
          }
          // SDC feature layers are not supported
          if (fLayer != null && fLayer.DataSourceType.Contains("SDC Feature")) {
            // Layers whose data source type contains "SDC Feature" are never overlaid. The message
            // box appears at most once per session and once per product version, and the status
            // bar message appears for each such layer until the box has been shown in this
            // session.
            if (!_isSDCLayers) {
              // the message box is only shown once per version
              if (!SDCLayerNotSupportedProcess()) {
                string moreInformation = string.Format(Properties.Resources.FurtherDetails, Properties.Resources.ContactEmail, Properties.Resources.ContactPhone);
                string messageBoxMessage = string.Format("{0}\n\n{1}", Properties.Resources.SdcLayersNotSupportedMessageBox, moreInformation);
                MessageBox.Show(messageBoxMessage, Properties.Resources.Error, MessageBoxButtons.OK);
                _isSDCLayers = true;
              }
              SetApplicationStatusMessage(Properties.Resources.SdcLayersNotSupportedStatusBar);
            }
            return;
          }
          // Selection mode needs a layer with a selection and full mode needs a geo feature layer;
          // a null fLayer fails both tests.
          if ((selection && (fLayer is IFeatureSelection)) || (!selection && (fLayer is IGeoFeatureLayer))) {
            // featureSelection may be null during start up
            IFeatureSelection featureSelection = (IFeatureSelection)featLayer;
            if (featureSelection == null) {
              return;
            }

            // without a simple renderer no symbol is used and the defaults apply
            ISymbol lineSymbol = null;
            try {
              // Only a simple renderer gives a single symbol; other renderers throw on the cast
              // and leave the defaults in use.
              lineSymbol = ((ISimpleRenderer)((IGeoFeatureLayer)fLayer).Renderer).Symbol;
            } catch (Exception) {
              lineSymbol = null;
            }
            if (selection) {
              // Selection mode reads every selected feature without the spatial filter, while the
              // other mode searches with the filter using a recycling cursor.
              ISelectionSet selectionSet = featureSelection.SelectionSet;
              ICursor cursor;
              selectionSet.Search(null, false, out cursor);
              featureCursor = cursor as IFeatureCursor;
            } else {
              try {
                featureCursor = fLayer.Search(spatialFilter, true);
              } catch (Exception ex) {
                _logger.Error("Exception on search special filter:", ex);
              }
            }
            // featureCursor stays null if the search above threw or the cursor cast failed; the
            // layer is then left out.
            if (featureCursor == null) {
              return;
            }
            // Features are read one at a time until the cursor returns null.
            IFeature feature = featureCursor.NextFeature();

            while (feature != null) {
              // clip the shape
              IGeometry clippedShape = feature.Shape;
              ((ITopologicalOperator)clippedShape).Clip(spatialFilter.Geometry.Envelope);

              // The emptiness test and the geometry type come from the shape clipped to the
              // filter's envelope, while the coordinates below are read from feature.Shape;
              // features whose clip is empty are skipped.
              if (!clippedShape.IsEmpty) {
                switch (clippedShape.GeometryType) {
                  // Multipoints and lines are not sent.
                  case esriGeometryType.esriGeometryMultipoint:
                  case esriGeometryType.esriGeometryLine:
                    break;
                  case esriGeometryType.esriGeometryPoint:
                    //To get line color from the featureLayer based on the symbology colors used
                    try {
                      IMarkerSymbol markerSymbol;
                      _layerType = "points";
                      if (lineSymbol != null) {
                        markerSymbol = (IMarkerSymbol)lineSymbol;
                        // FromArgb(int) puts the lowest byte in B, so B is passed as red and the
                        // symbol's lowest RGB byte becomes the first hex pair. Points use the
                        // marker size as weight, and without a symbol they are black with size 5;
                        // fill opacity is 0.20 when OverlayOpacity is on, else 0.0.
                        drawing.Color myMarkerColor = drawing.Color.FromArgb(markerSymbol.Color.RGB); //Colors mixed it up from javascript to server to clients
                        _lineColor = Rgb2HtmlColor(myMarkerColor.B, myMarkerColor.G, myMarkerColor.R);
                        _lineWeight = markerSymbol.Size.ToString(CultureInfo.InvariantCulture);
                        _lineOpacity = "1.0"; //Esri does not expose line opacity
                        _fillColor = "#ff0000"; //Esri does not expose any sort of marker fill color in the pattern that we expect
                        _fillOpacity = Settings.OverlayOpacity ? "0.20" : "0.0";
                      } else {
                        _lineColor = "#000000";
                        _lineWeight = "5";
                        _lineOpacity = "1.0";
                        _fillColor = "#ff0000";
                        _fillOpacity = Settings.OverlayOpacity ? "0.20" : "0.0";
                      }
                      // Each point becomes its own two-value list: latitude, then longitude.
                      IPoint currentPoint = Converter.MapPointToLatLong((IPoint)feature.Shape);
                      _myPointsArray.Add(currentPoint.Y); // lat
                      _myPointsArray.Add(currentPoint.X); // lon
                      _myFeaturesArray.Add(_myPointsArray);
                      _myPointsArray = new ArrayList();
                    } catch (Exception ex) {
                      _logger.Error("POINT feature exception:", ex);
                    }
                    break;
                  case esriGeometryType.esriGeometryPolyline:
                    //To get line color from the featureLayer based on the symbology colors used
                    try {
                      ILineSymbol lineSym;
                      _layerType = "polylines";
                      if (lineSymbol != null) {
                        lineSym = (ILineSymbol)lineSymbol;
                        drawing.Color myLineColor = drawing.Color.FromArgb(lineSym.Color.RGB); //Colors mixed it up from javascript to server to clients
                        _lineColor = Rgb2HtmlColor(myLineColor.B, myLineColor.G, myLineColor.R);
                        _lineWeight = lineSym.Width.ToString(CultureInfo.InvariantCulture);
                        _lineOpacity = "1.0"; //Esri does not expose line opacity
                        _fillColor = "#ff0000"; //Esri does not expose any sort of marker fill color in the pattern that we expect
                        _lineVisible = "true";
                        _fillOpacity = Settings.OverlayOpacity ? "0.20" : "0.0";
                      } else {
                        _lineColor = "#000000";
                        _lineWeight = "2";
                        _lineOpacity = "1.0";
                        _fillColor = "#ff0000";
                        _lineVisible = "false";
                        _fillOpacity = Settings.OverlayOpacity ? "0.20" : "0.0";
                      }

                      IPointCollection line = (IPointCollection)feature.Shape;
                      _lineVisible = "true";
                      // Lines with PointCountLimit points or more are left out; with a limit of
                      // 500, a 499-point line is sent and a 500-point line is not.
                      if (line.PointCount < Settings.PointCountLimit) {
                        for (int k = 0; k < line.PointCount; k++) {
                          IPoint currentPoint = Converter.MapPointToLatLong(line.get_Point(k));
                          _myPointsArray.Add(currentPoint.Y); // lat
                          _myPointsArray.Add(currentPoint.X); // lon
                        }
                        _myFeaturesArray.Add(_myPointsArray);
                        _myPointsArray = new ArrayList();
                      }
                    } catch (Exception ex) {
                      _logger.Error("POLYLINE feature exception:", ex);
                    }
                    break;
                  case esriGeometryType.esriGeometryPolygon:
                    //To get line color from the featureLayer based on the symbology colors used
                    try {
                      _layerType = "polygons";
                      IFillSymbol fillSym;
                      if (lineSymbol != null) {
                        fillSym = (IFillSymbol)lineSymbol;
                        // Polygons take their line style from the outline and their fill colour
                        // from the symbol's own colour.
                        drawing.Color myFillColor = drawing.Color.FromArgb(fillSym.Outline.Color.RGB); //Colors mixed it up from javascript to server to clients
                        _lineColor = Rgb2HtmlColor(myFillColor.B, myFillColor.G, myFillColor.R);
                        _lineWeight = fillSym.Outline.Width.ToString(CultureInfo.InvariantCulture);
                        _lineOpacity = "1.0"; //Esri does not expose line opacity
                        myFillColor = drawing.Color.FromArgb(fillSym.Color.RGB);
                        _fillColor = Rgb2HtmlColor(myFillColor.B, myFillColor.G, myFillColor.R);
                        _fillOpacity = Settings.OverlayOpacity ? "0.20" : "0.0";
                      } else {
                        _lineColor = "#000000";
                        _lineWeight = "2";
                        _lineOpacity = "1.0";
                        _fillColor = "#ff0000";
                        _fillOpacity = Settings.OverlayOpacity ? "0.20" : "0.0";
                      }
                      IPolygon4 polygon = (IPolygon4)feature.Shape;
                      // Only exterior rings are sent, each as its own feature list; interior rings
                      // are ignored.
                      IEnumGeometry enumGeom = (IEnumGeometry)polygon.ExteriorRingBag;
                      enumGeom.Reset();
                      IRing ring = (IRing)enumGeom.Next();

                      while (ring != null) {
                        IPointCollection retPolygon = ring as IPointCollection;
                        // The same point limit applies to each ring.
                        if (retPolygon.PointCount < Settings.PointCountLimit) {
                          for (int j = 0; j < retPolygon.PointCount; j++) {
                            IPoint currentPoint = Converter.MapPointToLatLong(retPolygon.get_Point(j));
                            _myPointsArray.Add(currentPoint.Y); // lat
                            _myPointsArray.Add(currentPoint.X); // lon
                          }
                          _myFeaturesArray.Add(_myPointsArray);

                          _myPointsArray = new ArrayList();
                        }
                        ring = (IRing)enumGeom.Next();
                      }
                    } catch (Exception ex) {
                      _logger.Error("POLYGON feature exception:", ex);
                    }
                    break;
                }
              }
              feature = featureCursor.NextFeature();
            }
          }
        }
      }
    }

    internal string Rgb2HtmlColor(byte red, byte green, byte blue) {
      // Two uppercase hex digits per channel, so (255, 128, 0) gives "#FF8000".
      return string.Format("#{0}{1}{2}", red.ToString("X2"), green.ToString("X2"), blue.ToString("X2"));
    }

    // Returns true when the unsupported layer message was already shown for the current version
    private bool SDCLayerNotSupportedProcess() {
      // The file in the app data folder holds the product version for which the message was last
      // shown.
      ApplicationInfo appInfo = new ApplicationInfo();
      string appDataFolder = appInfo.GetJallenexAppDataPath();
      string fileName = System.IO.Path.Combine(appDataFolder, "NAVSDCLayer.txt");
      // Get the current product version.
      string productVersion = appInfo.GetCurrentProductVersion();
      try {
        if (System.IO.File.Exists(fileName)) {
          // Load the lastest version.
          using (System.IO.FileStream fileStream = System.IO.File.Open(fileName, System.IO.FileMode.Open))
          using (System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStream, new System.Text.ASCIIEncoding())) {
            string fileVersion = streamReader.ReadLine();
            // Only the first line is compared, and a match means the message was already shown for
            // this version.
            if (fileVersion == productVersion) {
              return true;
            }
          }
        }
        // Create file, or replace an older version's, and save current version to it.
        using (System.IO.FileStream fileStream = System.IO.File.Open(fileName, System.IO.FileMode.Create))
        using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(fileStream, new System.Text.ASCIIEncoding())) {
          // Rewrites the file with the current version; a file holding an older version is
          // replaced and the message is shown once more.
          streamWriter.WriteLine(productVersion);
        }
      } catch (Exception) {
        // ignored, just display the message.
      }
      // Also reached after I/O errors, so the message is shown whenever the file cannot be read or
      // written.
      return false;
    }

    private void NotifyViewShotDelegates() {
      // The event is raised only when someone is subscribed.
      if (RaiseViewShotPolyEvent != null) {
        RaiseViewShotPolyEvent(this, EventArgs.Empty);
      }
    }

    public virtual string GetUrlTimestamp() {
      // Whole seconds since the Unix epoch in UTC, rounded down, so 90.7 s after the epoch gives
      // "90".
      return Math.Floor((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString();
    }

    public void ProcessUnhandledException(Exception e) {
      // Logs the full exception and shows only its message in the viewer's left status bar.
      _logger.Error("Unhandled exception:", e);
      SetLeftViewerStatusMessage(String.Format("Error: {0}", e.Message));
    }
  }
}
