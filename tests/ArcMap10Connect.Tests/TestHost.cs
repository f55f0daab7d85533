using System;
using System.IO;
using ArcMap10Connect.ConnectAddIn;
using ArcMapHost;
using ESRI.ArcGIS.esriSystem;

namespace ArcMap10Connect.Tests
{
    /// <summary>
    /// The add-in as the ArcMap stand-in loads it from its manifest, once for all tests. HOME is
    /// the tests' own (tests.runsettings), so the add-in's files and registry keys stay there.
    /// </summary>
    internal static class TestHost
    {
        public static readonly string AddInFolder = Path.GetDirectoryName(typeof(JallenexExtension).Assembly.Location);
        public static readonly string AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Jallenex");
        public static readonly ArcMapApplication Application;
        public static readonly AddInLoader AddIn;
        public static readonly JallenexExtension Extension;
        public static readonly ViewerDockableWindow.AddinImpl ViewerWindow;

        static TestHost()
        {
            if (!Environment.GetFolderPath(Environment.SpecialFolder.Personal).EndsWith("arcmap10connect-tests"))
                throw new InvalidOperationException("Run the tests with tests.runsettings, which sets their HOME.");
            if (Directory.Exists(AppData))
                Directory.Delete(AppData, true);
            Application = new ArcMapApplication();
            AddIn = AddInLoader.Load(Application, AddInFolder);
            Extension = (JallenexExtension)Application.FindExtensionByCLSID(new UIDClass { Value = ThisAddIn.IDs.JallenexExtension });
            ViewerWindow = Command<ViewerDockableWindow.AddinImpl>(ThisAddIn.IDs.ViewerDockableWindow);
        }

        public static Map Map => ((MxDocument)Application.Document).Map;

        public static T Command<T>(string id) where T : class => ESRI.ArcGIS.Desktop.AddIns.AddIn.FromID<T>(id);

        /// <summary>Settings with their defaults, kept in a folder of their own.</summary>
        public static SettingsManager NewSettings()
        {
            string folder = Path.Combine(Path.GetTempPath(), "arcmap10connect-tests", Guid.NewGuid().ToString("N"));
            return new SettingsManager(new FolderEnvironment(folder), new LicenseInfoWrapper());
        }

        private class FolderEnvironment : IEnvironmentInfo
        {
            private readonly string _folder;
            public FolderEnvironment(string folder) => _folder = folder;
            public string GetFolderPath(Environment.SpecialFolder specialFolder) => _folder;
            public string GetArcMapBinFolder() => null;
        }
    }

    /// <summary>
    /// A new extension, not started, in place of the loaded one, with a recording viewer, the
    /// host's viewer window and its own settings; disposing it puts the loaded one back.
    /// </summary>
    internal sealed class FreshExtension : IDisposable
    {
        // The settings come first: they make sure the host has loaded the add-in before the new
        // extension takes the loaded one's place.
        public readonly SettingsManager Settings = TestHost.NewSettings();
        public readonly JallenexExtension Extension = new JallenexExtension();
        public readonly RecordingViewer Viewer = new RecordingViewer();

        public FreshExtension()
        {
            Extension._imageViewerWindow = Viewer;
            Extension._imageViewerDockableWindow = TestHost.Application.GetDockableWindow(ThisAddIn.IDs.ViewerDockableWindow.ToUID());
            Extension.SetTestSettingsManager(Settings);
        }

        public void Dispose() => JallenexExtension.SetTestExtension(TestHost.Extension);
    }

    /// <summary>The loaded extension's viewer page replaced by a recorder until disposed.</summary>
    internal sealed class HostViewer : IDisposable
    {
        public readonly RecordingViewer Viewer = new RecordingViewer();

        public HostViewer() => TestHost.Extension._imageViewerWindow = Viewer;

        public void Dispose() => TestHost.Extension._imageViewerWindow = TestHost.ViewerWindow;
    }
}
