// Stand-in for ArcMap's application, document and map: one document with one map, a view of a
// fixed pixel size showing a fixed extent in WGS 1984 degrees. The display transformation maps
// view pixels to map coordinates linearly.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;

namespace ArcMapHost
{
    public class ArcMapApplication : IApplication, IMxApplication, IDockableWindowManager
    {
        public const int ViewWidth = 800;
        public const int ViewHeight = 600;

        internal readonly Dictionary<string, object> Extensions = new Dictionary<string, object>();
        internal readonly Dictionary<string, IDockableWindow> DockableWindows = new Dictionary<string, IDockableWindow>();

        public ArcMapApplication()
        {
            var extent = new EnvelopeClass();
            extent.PutCoords(-77.70, 43.10, -77.50, 43.25);
            Document = new MxDocument(new Map(ViewWidth, ViewHeight, extent));
            StatusBar = new StatusBar();
        }

        public IDocument Document { get; private set; }
        public IStatusBar StatusBar { get; private set; }

        public object FindExtensionByCLSID(UID extensionCLSID)
        {
            object extension;
            return Extensions.TryGetValue(extensionCLSID.Value.ToString(), out extension) ? extension : null;
        }

        public IDockableWindow GetDockableWindow(UID dockWindowID)
        {
            IDockableWindow window;
            return DockableWindows.TryGetValue(dockWindowID.Value.ToString(), out window) ? window : null;
        }
    }

    internal class StatusBar : IStatusBar
    {
        private readonly Dictionary<int, string> _messages = new Dictionary<int, string>();

        public void set_Message(int pane, string message)
        {
            _messages[pane] = message;
        }

        public string get_Message(int pane)
        {
            string message;
            return _messages.TryGetValue(pane, out message) ? message : null;
        }
    }

    public class MxDocument : IMxDocument, IDocumentEvents_Event
    {
        internal MxDocument(Map map)
        {
            Map = map;
        }

        internal Map Map { get; private set; }
        public IMap FocusMap { get { return Map; } }
        public IActiveView ActiveView { get { return Map; } }

        public event IDocumentEvents_BeforeCloseDocumentEventHandler BeforeCloseDocument;

        /// <summary>
        /// In this stub, UpdateContents only raises a redraw of the map; in ArcMap, UpdateContents
        /// tells the document that its contents changed so that the table of contents is refreshed.
        /// </summary>
        public void UpdateContents()
        {
            Map.Refresh();
        }

        /// <summary>Raises BeforeCloseDocument; true when a handler asks to keep the document open.</summary>
        internal bool Close()
        {
            return BeforeCloseDocument != null && BeforeCloseDocument();
        }
    }

    /// <summary>The map: its layers, its graphics and the view that shows them.</summary>
    public class Map : IMap, IActiveView, IGraphicsContainer, IActiveViewEvents_Event
    {
        internal readonly List<ILayer> Layers = new List<ILayer>();
        internal readonly List<IElement> Elements = new List<IElement>();
        private readonly ScreenDisplay _screenDisplay;

        internal Map(int width, int height, IEnvelope extent)
        {
            _screenDisplay = new ScreenDisplay(new DisplayTransformation(width, height, extent));
            BasicGraphicsLayer = new GraphicsLayer();
        }

        /// <summary>Raised when the view is refreshed, so the host window redraws.</summary>
        internal event Action Refreshed;
        public event IActiveViewEvents_SelectionChangedEventHandler SelectionChanged;

        public int LayerCount { get { return Layers.Count; } }
        public IGraphicsLayer BasicGraphicsLayer { get; private set; }
        public IScreenDisplay ScreenDisplay { get { return _screenDisplay; } }

        public ILayer get_Layer(int index)
        {
            return Layers[index];
        }

        public void AddLayer(ILayer layer)
        {
            Layers.Add(layer);
            Refresh();
        }

        public IEnvelope Extent
        {
            get { return _screenDisplay.DisplayTransformation.VisibleBounds; }
            set { _screenDisplay.DisplayTransformation.VisibleBounds = value; }
        }

        /// <summary>
        /// The phase, data and envelope are ignored here, so the whole view is redrawn; ArcMap's
        /// PartialRefresh invalidates only the given draw phase, and only within the envelope when
        /// one is given.
        /// </summary>
        public void PartialRefresh(esriViewDrawPhase phase, object data, IEnvelope envelope)
        {
            Refresh();
        }

        public void Refresh()
        {
            if (Refreshed != null)
                Refreshed();
        }

        public void AddElement(IElement element, int zorder)
        {
            Elements.Add(element);
        }

        public void DeleteElement(IElement element)
        {
            Elements.Remove(element);
        }

        internal void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged();
        }
    }

    internal class GraphicsLayer : IGraphicsLayer, IBarrierProperties
    {
        public int Weight { get; set; }
    }

    internal class ScreenDisplay : IScreenDisplay
    {
        public ScreenDisplay(IDisplayTransformation displayTransformation)
        {
            DisplayTransformation = displayTransformation;
        }

        public IDisplayTransformation DisplayTransformation { get; private set; }

        private IPoint _panStart;
        private IEnvelope _panBounds;

        /// <summary>A pan drags the map point it starts at to the point it moves to; PanStop gives the bounds so moved.</summary>
        public void PanStart(IPoint startPoint)
        {
            _panStart = startPoint;
            _panBounds = DisplayTransformation.VisibleBounds;
        }

        /// <summary>
        /// In this stub the move only computes the bounds that PanStop will give, and nothing is
        /// drawn; ArcMap's screen display shifts the picture on screen as the pan moves.
        /// </summary>
        public void PanMoveTo(IPoint moveTo)
        {
            IEnvelope bounds = DisplayTransformation.VisibleBounds;
            double dx = _panStart.X - moveTo.X;
            double dy = _panStart.Y - moveTo.Y;
            _panBounds.PutCoords(bounds.XMin + dx, bounds.YMin + dy, bounds.XMax + dx, bounds.YMax + dy);
        }

        public IEnvelope PanStop()
        {
            return _panBounds;
        }
    }

    internal class DisplayTransformation : IDisplayTransformation, ITransformEvents_Event
    {
        private readonly int _width;
        private readonly int _height;
        private IEnvelope _bounds;

        public DisplayTransformation(int width, int height, IEnvelope bounds)
        {
            _width = width;
            _height = height;
            _bounds = Copy(bounds);
            SpatialReference = new GeographicCoordinateSystemClass();
        }

        public event ITransformEvents_VisibleBoundsUpdatedEventHandler VisibleBoundsUpdated;

        /// <summary>
        /// The rotation is stored, but ToMapPoint and FromMapPoint in this stub ignore it; ArcMap's
        /// display transformation applies the rotation when it converts between pixels and map
        /// coordinates.
        /// </summary>
        public double Rotation { get; set; }
        public ISpatialReference SpatialReference { get; set; }

        /// <summary>A copy of the bounds, as the view's extent; setting them raises VisibleBoundsUpdated.</summary>
        public IEnvelope VisibleBounds
        {
            get { return Copy(_bounds); }
            set
            {
                _bounds = Copy(value);
                if (VisibleBoundsUpdated != null)
                    VisibleBoundsUpdated(this, false);
            }
        }

        public IPoint ToMapPoint(int x, int y)
        {
            var point = new PointClass { SpatialReference = SpatialReference };
            point.PutCoords(_bounds.XMin + x * (_bounds.XMax - _bounds.XMin) / _width,
                _bounds.YMax - y * (_bounds.YMax - _bounds.YMin) / _height);
            return point;
        }

        public void FromMapPoint(IPoint mapPoint, out int x, out int y)
        {
            x = (int)Math.Round((mapPoint.X - _bounds.XMin) * _width / (_bounds.XMax - _bounds.XMin));
            y = (int)Math.Round((_bounds.YMax - mapPoint.Y) * _height / (_bounds.YMax - _bounds.YMin));
        }

        private static IEnvelope Copy(IEnvelope envelope)
        {
            var copy = new EnvelopeClass { SpatialReference = envelope.SpatialReference };
            copy.PutCoords(envelope.XMin, envelope.YMin, envelope.XMax, envelope.YMax);
            return copy;
        }
    }
}
