/*
 * Gives static access to the host application and its current document. The application hook is
 * resolved once and cached. The other properties cast that cached application, or its document, to
 * narrower interfaces, and yield null when there is no hook or the cast does not apply.
 */
using ArcMap10Connect.ConnectAddIn.Internal;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Framework;

namespace ArcMap10Connect.ConnectAddIn
{
    internal static class ArcMap
    {
        #region Class Properties

        public static IApplication Application
        {
            get
            {
                // The hook is fetched lazily and stored; if it comes back null, the next access
                // tries again.
                if (s_app == null)
                    s_app = AddInStartupObject.GetHook<IMxApplication>() as IApplication;
                return s_app;
            }
        }

        public static IMxDocument Document
        {
            get { return Application != null ? Application.Document as IMxDocument : null; }
        }

        public static IMxApplication ThisApplication
        {
            get { return Application as IMxApplication; }
        }

        public static IDockableWindowManager DockableWindowManager
        {
            get { return Application as IDockableWindowManager; }
        }

        public static IDocumentEvents_Event Events
        {
            get
            {
                // Re-read from the current document on every access, so it follows a newly opened
                // document; the field only keeps the last value handed out.
                s_docEvent = Document as IDocumentEvents_Event;
                return s_docEvent;
            }
        }

        #endregion

        #region Class Data Members

        private static IApplication s_app = null;

        private static IDocumentEvents_Event s_docEvent;

        #endregion
    }
}
