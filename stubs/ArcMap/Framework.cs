// Stand-in for ArcMap's application framework API (ESRI.ArcGIS.esriSystem, .Framework and
// .ArcMapUI): the interfaces through which the add-in reaches the application, its document,
// status bar and dockable windows. ArcMapHost implements them.
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.esriSystem
{
    public interface UID
    {
        object Value { get; set; }
    }

    public class UIDClass : UID
    {
        public object Value { get; set; }
    }
}

namespace ESRI.ArcGIS.Framework
{
    public interface IDocument
    {
    }

    public interface IStatusBar
    {
        void set_Message(int pane, string message);
        string get_Message(int pane);
    }

    public interface IApplication
    {
        IDocument Document { get; }
        IStatusBar StatusBar { get; }
        object FindExtensionByCLSID(UID extensionCLSID);
    }

    public interface IDockableWindow
    {
        void Show(bool show);
        bool IsVisible();
    }

    public interface IDockableWindowManager
    {
        IDockableWindow GetDockableWindow(UID dockWindowID);
    }
}

namespace ESRI.ArcGIS.ArcMapUI
{
    public interface IMxApplication
    {
    }

    public interface IMxDocument : ESRI.ArcGIS.Framework.IDocument
    {
        IMap FocusMap { get; }
        IActiveView ActiveView { get; }
        void UpdateContents();
    }

    public delegate bool IDocumentEvents_BeforeCloseDocumentEventHandler();

    public interface IDocumentEvents_Event
    {
        event IDocumentEvents_BeforeCloseDocumentEventHandler BeforeCloseDocument;
    }
}
