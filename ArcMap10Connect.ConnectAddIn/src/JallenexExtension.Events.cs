/*
 * Subscribes the extension's handlers to ArcMap's before-close-document, visible-bounds-updated
 * and selection-changed events. Each event source is kept in a field so that Dispose can
 * unsubscribe from that same object and then drop it. Dispose also releases the settings form and
 * the progress bar.
 */
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;

namespace ArcMap10Connect.ConnectAddIn {
  /// <summary>
  /// Joins the extension's handlers to the document, view and selection events, and undoes it.
  /// </summary>
  public partial class JallenexExtension {
    private IDocumentEvents_Event _documentEvents;
    /// <summary>
    /// Holds the focus map cast to its active-view events interface, and SelectionChanged is raised
    /// through it.
    /// </summary>
    private IActiveViewEvents_Event _selectionEvents;

    private void WireDocumentEvents() {
      _documentEvents = ArcMap.Events;
      _documentEvents.BeforeCloseDocument += OnDocumentClosing;
    }

    private void WireViewEvents() {
      _transformEvents = (ITransformEvents_Event)ArcMap.Document.ActiveView.ScreenDisplay.DisplayTransformation;
      _transformEvents.VisibleBoundsUpdated += OnMapVisibleBoundsUpdated;
      _selectionEvents = (IActiveViewEvents_Event)ArcMap.Document.FocusMap;
      _selectionEvents.SelectionChanged += OnSelectionChanged;
    }

    /// <summary>
    /// Each block unsubscribes and then nulls its field, so a second call, or a call before the
    /// wiring methods ran, skips that block.
    /// </summary>
    public void Dispose() {
      if (_documentEvents != null) {
        _documentEvents.BeforeCloseDocument -= OnDocumentClosing;
        _documentEvents = null;
      }
      if (_transformEvents != null) {
        _transformEvents.VisibleBoundsUpdated -= OnMapVisibleBoundsUpdated;
        _transformEvents = null;
      }
      if (_selectionEvents != null) {
        _selectionEvents.SelectionChanged -= OnSelectionChanged;
        _selectionEvents = null;
      }
      if (SettingsForm is IDisposable) {
        ((IDisposable)SettingsForm).Dispose();
        SettingsForm = null;
      }
      if (_progressBar != null) {
        _progressBar.Dispose();
        _progressBar = null;
      }
    }
  }
}
