using System;
using System.IO;
using ArcMap10Connect.ConnectAddIn;
using ArcMapHost;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using Microsoft.Win32;

namespace ArcMap10Connect.Tests
{
    /// <summary>
    /// The ArcMap stand-in's one application, into which each test loads the add-in anew from its
    /// manifest, as ArcMap loads it. HOME is the tests' own (tests.runsettings), so the add-in's
    /// files and registry keys stay there.
    /// </summary>
    internal static class TestHost
    {
        public static readonly string AddInFolder = Path.GetDirectoryName(typeof(JallenexExtension).Assembly.Location);
        public static readonly string AppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Jallenex");
        public static readonly ArcMapApplication Application;
        private static readonly IEnvelope InitialExtent;

        static TestHost()
        {
            if (!Environment.GetFolderPath(Environment.SpecialFolder.Personal).EndsWith("arcmap10connect-tests"))
                throw new InvalidOperationException("Run the tests with tests.runsettings, which sets their HOME.");
            if (Directory.Exists(AppData))
                Directory.Delete(AppData, true);
            Application = new ArcMapApplication();
            InitialExtent = Map.Extent;
        }

        public static JallenexExtension Extension { get; private set; }
        public static ViewerDockableWindow.AddinImpl ViewerWindow { get; private set; }
        public static Map Map => ((MxDocument)Application.Document).Map;

        /// <summary>
        /// Loads the add-in anew, after the last load's extension is disposed and the map is
        /// cleared back to its first extent.
        /// </summary>
        public static JallenexExtension Load()
        {
            Extension?.Dispose();
            Map.Elements.Clear();
            Map.Layers.Clear();
            Map.Extent = InitialExtent;
            Map.ScreenDisplay.DisplayTransformation.Rotation = 0;
            AddInLoader.Load(Application, AddInFolder);
            Extension = (JallenexExtension)Application.FindExtensionByCLSID(new UIDClass { Value = ThisAddIn.IDs.JallenexExtension });
            ViewerWindow = Command<ViewerDockableWindow.AddinImpl>(ThisAddIn.IDs.ViewerDockableWindow);
            return Extension;
        }

        /// <summary>ArcMap installed with the GDAL driver, as its registry key shows it.</summary>
        public static void InstallArcMapWithGdalDriver()
        {
            string arcMap = Path.Combine(Path.GetTempPath(), "arcmap10connect-tests", "ArcGIS");
            Directory.CreateDirectory(Path.Combine(arcMap, "bin", "gdalplugins"));
            File.WriteAllText(Path.Combine(arcMap, "bin", "gdalplugins", "gdal_PICT.dll"), "");
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\ESRI\Desktop10.3"))
                key.SetValue("InstallDir", arcMap);
            // Mono keeps key names in lower case; ArcGIS's own key name starts with a capital.
            Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH"), "LocalMachine", "software", "esri", "Desktop10.3"));
        }

        public static T Command<T>(string id) where T : class => ESRI.ArcGIS.Desktop.AddIns.AddIn.FromID<T>(id);

        /// <summary>Settings with their defaults, kept in a folder of their own.</summary>
        public static SettingsManager NewSettings()
        {
            string folder = Path.Combine(Path.GetTempPath(), "arcmap10connect-tests", Guid.NewGuid().ToString("N"));
            var settings = new SettingsManager(new FolderEnvironment(folder), new LicenseInfoWrapper());
            settings.LoadSettingsFile();
            return settings;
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
    /// The add-in loaded anew, its viewer page replaced by a recorder, its lat/long converter by
    /// one that runs here and its settings by defaults of their own.
    /// </summary>
    internal sealed class FreshExtension
    {
        public readonly JallenexExtension Extension = TestHost.Load();
        public readonly RecordingViewer Viewer = new RecordingViewer();
        public readonly SettingsManager Settings = TestHost.NewSettings();

        public FreshExtension()
        {
            Extension._imageViewerWindow = Viewer;
            Extension.Converter = new GeographicConverter();
            Extension.SetTestSettingsManager(Settings);
        }
    }
}
