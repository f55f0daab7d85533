// Stand-in for ArcMap's mapping API (ESRI.ArcGIS.Carto): the layer, element and view interfaces
// the add-in calls, and the elements and raster layer it creates, keeping what they are given.
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    public enum esriViewDrawPhase
    {
        esriViewGraphics = 8
    }

    public interface IActiveView
    {
        IScreenDisplay ScreenDisplay { get; }
        IEnvelope Extent { get; set; }
        void PartialRefresh(esriViewDrawPhase phase, object data, IEnvelope envelope);
        void Refresh();
    }

    public delegate void IActiveViewEvents_SelectionChangedEventHandler();

    public interface IActiveViewEvents_Event
    {
        event IActiveViewEvents_SelectionChangedEventHandler SelectionChanged;
    }

    public interface IElement
    {
        IGeometry Geometry { get; set; }
        void Activate(IDisplay display);
    }

    public interface IGraphicsContainer
    {
        void AddElement(IElement element, int zorder);
        void DeleteElement(IElement element);
    }

    public interface ILayer
    {
        bool Visible { get; set; }
    }

    public interface IGraphicsLayer
    {
    }

    public interface IBarrierProperties
    {
        int Weight { get; set; }
    }

    public interface IMap
    {
        int LayerCount { get; }
        ILayer get_Layer(int index);
        void AddLayer(ILayer layer);
        IGraphicsLayer BasicGraphicsLayer { get; }
    }

    public interface IGroupLayer : ILayer
    {
    }

    public interface ICompositeLayer
    {
        int Count { get; }
        ILayer get_Layer(int index);
    }

    public interface IFeatureLayer : ILayer
    {
        string DataSourceType { get; }
        IFeatureCursor Search(IQueryFilter queryFilter, bool recycling);
    }

    public interface IFeatureRenderer
    {
    }

    public interface ISimpleRenderer : IFeatureRenderer
    {
        ISymbol Symbol { get; set; }
    }

    public interface IGeoFeatureLayer : IFeatureLayer
    {
        IFeatureRenderer Renderer { get; set; }
    }

    public interface IFeatureSelection
    {
        ISelectionSet SelectionSet { get; }
    }

    /// <summary>An element as the stand-in keeps it: its geometry. Activating it needs no work here.</summary>
    public abstract class ElementBase : IElement
    {
        private IGeometry _geometry;

        /// <summary>A point is kept as a copy, so moving the given point later does not move the element.</summary>
        public IGeometry Geometry
        {
            get { return _geometry; }
            set
            {
                var point = value as IPoint;
                var copy = point == null ? null : new PointClass { SpatialReference = point.SpatialReference, Z = point.Z };
                if (copy != null)
                    copy.PutCoords(point.X, point.Y);
                _geometry = copy ?? value;
            }
        }

        /// <summary>
        /// Does nothing in this stub; in ArcMap, activating an element prepares it to draw on the
        /// given display.
        /// </summary>
        public void Activate(IDisplay display)
        {
        }
    }

    public class TextElementClass : ElementBase
    {
        public string Text { get; set; }
        public ITextSymbol Symbol { get; set; }
    }

    public class LineElement : ElementBase
    {
    }

    public class LineElementClass : LineElement
    {
    }

    public class RasterLayerClass : ILayer
    {
        public RasterLayerClass()
        {
            Visible = true;
        }

        public bool Visible { get; set; }

        public IRasterDataset Dataset { get; private set; }

        /// <summary>
        /// This stub only keeps the dataset; ArcMap's raster layer also takes its name and extent
        /// from it.
        /// </summary>
        public void CreateFromDataset(IRasterDataset rasterDataset)
        {
            Dataset = rasterDataset;
        }
    }
}
