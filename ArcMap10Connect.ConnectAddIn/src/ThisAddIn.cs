/*
 * Holds the add-in's identity strings and the ID strings of its commands, extension and dockable
 * window, each returned by a getter as a fixed literal. ToUID wraps any such string in an
 * ArcObjects UID for host calls that take one. Toggle buttons pass these ID strings to the
 * extension's SetActiveButton along with their tool names. Nothing here is read from the assembly,
 * so these values can differ from what ApplicationInfo reports at run time.
 */
using ESRI.ArcGIS.esriSystem;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// Helper class for awesome UIDs.
    /// </summary>
    internal static class ThisAddIn
    {
        /// <summary>
        /// Identity values are fixed literals, not read from assembly attributes.
        /// </summary>
        internal static string Name
        {
            get { return "Jallenex® for ArcGIS Desktop - Connect"; }
        }

        internal static string AddInID
        {
            get { return "{9954eeb7-1d81-4c00-b9b1-6a497fbf9aa7}"; }
        }

        internal static string Company
        {
            get { return "Jallenex International"; }
        }

        internal static string Version
        {
            get { return "10.3.1.0"; }
        }

        internal static string Description
        {
            get { return "ArcMap Viewer for Jallenex Imagery.\n" + "Copyright Jallenex International 2015"; }
        }

        internal static string Author
        {
            get { return "Jallenex International"; }
        }

        internal static string Date
        {
            get { return "3/17/2015"; }
        }

        /// <summary>
        /// Creates a new UIDClass on every call and assigns the string to its Value. As an
        /// extension method it can be written as ThisAddIn.IDs.CoordTool.ToUID().
        /// </summary>
        internal static UID ToUID(this string id)
        {
            UID uid = new UIDClass();
            uid.Value = id;
            return uid;
        }

        /// <summary>
        /// Most IDs share one long prefix followed by ConnectAddIn and the component name.
        /// </summary>
        internal class IDs
        {
            /// <summary>
            /// This ID and the extension's ID omit the ConnectAddIn segment that the other IDs
            /// carry.
            /// </summary>
            internal static string SettingsButton
            {
                get { return "Jallenex_International_ArcMap10Connect_SettingsButton"; }
            }

            internal static string CoordTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_CoordTool"; }
            }

            internal static string PanTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_PanTool"; }
            }

            internal static string DistanceTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_DistanceTool"; }
            }

            internal static string HeightTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_HeightTool"; }
            }

            internal static string AreaTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_AreaTool"; }
            }

            internal static string ElevationTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_ElevationTool"; }
            }

            internal static string LocationTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_LocationTool"; }
            }

            internal static string BearingTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_BearingTool"; }
            }

            internal static string ExtractTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_ExtractTool"; }
            }

            internal static string SaveOrthoImageTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_SaveOrthoImageTool"; }
            }

            internal static string AddDataTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_AddDataTool"; }
            }

            /// <summary>
            /// IdentifyTool passes this ID together with its ToolName "QueryTool", so here the ID
            /// suffix and the tool name differ.
            /// </summary>
            internal static string IdentifyTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_IdentifyTool"; }
            }

            internal static string SearchAddressTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_SearchAddressTool"; }
            }

            internal static string ClearAnnoTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_ClearAnnoTool"; }
            }

            internal static string LogOutTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_LogOutTool"; }
            }

            internal static string FeedbackTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_FeedbackTool"; }
            }

            internal static string HelpTool
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_HelpTool"; }
            }

            internal static string JallenexExtension
            {
                get { return "Jallenex_International_ArcMap10Connect_JallenexExtension"; }
            }

            internal static string ViewerDockableWindow
            {
                get { return "Jallenex_International_ArcMap10Connect_ConnectAddIn_ViewerDockableWindow"; }
            }
        }
    }
}
