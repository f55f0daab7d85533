// Stand-in for ArcMap's display API (ESRI.ArcGIS.Display): the symbol interfaces the add-in reads,
// the text symbol and balloon callout it creates, and the screen display with its transformation.
using System;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Display
{
    public interface IColor
    {
        /// <summary>Red in the low byte, then green, then blue.</summary>
        int RGB { get; set; }
    }

    public interface ISymbol
    {
    }

    public interface IMarkerSymbol : ISymbol
    {
        IColor Color { get; set; }
        double Size { get; set; }
    }

    public interface ILineSymbol : ISymbol
    {
        IColor Color { get; set; }
        double Width { get; set; }
    }

    public interface IFillSymbol : ISymbol
    {
        IColor Color { get; set; }
        ILineSymbol Outline { get; set; }
    }

    public interface ITextSymbol : ISymbol
    {
    }

    public interface ITextBackground
    {
    }

    public interface IFormattedTextSymbol : ITextSymbol
    {
        ITextBackground Background { get; set; }
    }

    public interface ICallout : ITextBackground
    {
        IPoint AnchorPoint { get; set; }
    }

    /// <summary>
    /// Only the background is kept; ArcMap's text symbol also carries a font, size and color, which
    /// this stub lacks.
    /// </summary>
    public class TextSymbolClass : IFormattedTextSymbol
    {
        public ITextBackground Background { get; set; }
    }

    public class BalloonCalloutClass : ICallout
    {
        public IPoint AnchorPoint { get; set; }
    }

    public interface IDisplay
    {
        IDisplayTransformation DisplayTransformation { get; }
    }

    public interface IScreenDisplay : IDisplay
    {
        void PanStart(IPoint startPoint);
        void PanMoveTo(IPoint moveTo);
        IEnvelope PanStop();
    }

    public interface IDisplayTransformation
    {
        IEnvelope VisibleBounds { get; set; }
        double Rotation { get; set; }
        ISpatialReference SpatialReference { get; set; }
        IPoint ToMapPoint(int x, int y);
        void FromMapPoint(IPoint mapPoint, out int x, out int y);
    }

    public delegate void ITransformEvents_VisibleBoundsUpdatedEventHandler(IDisplayTransformation sender, bool sizeChanged);

    public interface ITransformEvents_Event
    {
        event ITransformEvents_VisibleBoundsUpdatedEventHandler VisibleBoundsUpdated;
    }
}
