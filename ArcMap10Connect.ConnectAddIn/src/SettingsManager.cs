/*
 * Keeps the add-in's user settings as properties, loaded from and saved to a 40-line text file in
 * a Jallenex folder under the roaming application data folder. LoadSettingsFile and
 * SaveSettingsFile first resolve that path and seed the file from another folder if it is absent.
 * LoadSettings then reads each line in a fixed order through small Read helpers, while
 * SaveSettings writes the same order through Write helpers, so the two sequences must stay aligned
 * line for line. A load also records named values in SettingsArray, derives NodeId and
 * OptOutMetrics from the license, and writes license and GDAL options under a per-user registry
 * key; any read failure falls back to SetDefaults.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ArcMap10Connect.ConnectAddIn.Properties;
using Microsoft.Win32;
namespace ArcMap10Connect.ConnectAddIn
{
    public class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// Also the WarehousePath default; the file has no line for it, so loading never changes
        /// WarehousePath, and a failed load sets it back to this value.
        /// </summary>
        public const string DefaultUrl = "https://portal.example/viewer/";
        /// <summary>
        /// The same file name is looked for in all three folders that SetUpPathsAndCopySettingsFile
        /// checks.
        /// </summary>
        private const string SettingsFileName = "PictImgNavViewerSettings.txt";
        private readonly IEnvironmentInfo _environmentInfo;
        private string _calloutText;
        private readonly ILicenseInfoWrapper _licenseInfo;
        /// <summary>
        /// Set only while LoadSettings runs; each Read helper consumes exactly one line from it.
        /// </summary>
        private TextReader _inputReader;
        /// <summary>
        /// Set by SaveSettings and shared by the Write helpers; it writes into the caller's stream.
        /// </summary>
        private TextWriter _outputWriter;
        private readonly ILogger _logger = LoggingConfiguration.GetLogger();

        /// <summary>
        /// Uses the real environment and license wrappers; the other constructor takes substitutes
        /// for them.
        /// </summary>
        public SettingsManager()
        {
            _environmentInfo = new EnvironmentInfo();
            _licenseInfo = new LicenseInfoWrapper();
            SetDefaults();
        }

        public SettingsManager(IEnvironmentInfo environmentInfo, ILicenseInfoWrapper licenseInfo)
        {
            _environmentInfo = environmentInfo;
            _licenseInfo = licenseInfo;
            SetDefaults();
        }

        /// <summary>
        /// Values used when no file exists or reading it fails; the other settings the file holds
        /// go back to their type defaults.
        /// </summary>
        private void SetDefaults()
        {
            // A new table rather than a clear, so a failed load drops any entries added before the
            // failure, and the later "Metrics Option" Add cannot collide with them.
            SettingsArray = new Hashtable();
            DisplayFootprint = false;
            DisplayLocation = false;
            DisplayViewRegion = false;
            ZoomToPolygon = false;
            RotateMap = false;
            OverlaySelected = false;
            OverlayAll = false;
            OverlayOpacity = false;
            ImageOnly = false;
            ExternalCoordConvr = false;
            DisplayViewOptimized = false;
            LabelWeight = 0;
            ExtractType = 0;
            RemoveExtractedShotDate = false;
            RemoveExtractedOverlays = false;
            RemoveExtractedCompass = false;
            DisplayCountourLines = false;
            SyncMapToImage = false;
            SyncImageToMap = false;
            WarehousePath = DefaultUrl;
            LicensePath = "";
            // 1 means feet, according to the note SaveSettings writes (0 = meters).
            Units = 1;
            DisplayCompass = true;
            OverlayNone = true;
            CheckUpdates = false;
            ExtractFileName = "Extract Tool";
            DisplayStreetLines = true;
            MajorDistance = "";
            MinorDistance = "";
            MajorColor = "#000000";
            MinorColor = "#000000";
            ApiKey = "";
            SecretKey = "";
            PointCountLimit = 1000;
            DisplayJallenexParcelLayer = true;
            // Kept as text rather than a bool, and read back as the whole line.
            RememberMe = "False";
            UserName = "";
            Password = "";
            UiMessages = true;
            VersionWarnings = "1";
        }

        /// <summary>
        /// Maps each setting that LoadSettings reads under a non-null name to its text, plus
        /// "Metrics Option"; ReadInt stores the clamped number, while the other helpers store the
        /// raw text.
        /// </summary>
        public Hashtable SettingsArray { get; set; }

        /// <summary>
        /// Not in the settings file; recomputed from the license on every load by
        /// GetOptOutMetricsAndNodeId.
        /// </summary>
        public bool OptOutMetrics { get; set; }

        public string LicensePath { get; set; }

        public string WarehousePath { get; set; }

        public short Units { get; set; }

        public bool DisplayCompass { get; set; }

        public bool DisplayFootprint { get; set; }

        public bool DisplayLocation { get; set; }

        public bool DisplayViewRegion { get; set; }

        public bool ZoomToPolygon { get; set; }

        public bool RotateMap { get; set; }

        public bool OverlaySelected { get; set; }

        public bool OverlayAll { get; set; }

        public bool OverlayNone { get; set; }

        public bool OverlayOpacity { get; set; }

        public bool ImageOnly { get; set; }

        public bool ExternalCoordConvr { get; set; }

        public bool DisplayViewOptimized { get; set; }

        public bool CheckUpdates { get; set; }

        public string ExtractFileName { get; set; }

        public int LabelWeight { get; set; }

        public int ExtractType { get; set; }

        public bool RemoveExtractedShotDate { get; set; }

        public bool RemoveExtractedOverlays { get; set; }

        public bool RemoveExtractedCompass { get; set; }

        public bool DisplayCountourLines { get; set; }

        public bool DisplayStreetLines { get; set; }

        public string MajorDistance { get; set; }

        public string MinorDistance { get; set; }

        public string MajorColor { get; set; }

        public string MinorColor { get; set; }

        public bool SyncMapToImage { get; set; }

        public bool SyncImageToMap { get; set; }

        public string ApiKey { get; set; }

        public string SecretKey { get; set; }

        public int PointCountLimit { get; set; }

        /// <summary>
        /// Set only by GetOptOutMetricsAndNodeId; SetDefaults leaves it unchanged.
        /// </summary>
        public string NodeId { get; set; }

        public bool DisplayJallenexParcelLayer { get; set; }

        public string RememberMe { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public bool UiMessages { get; set; }
        /// <summary>
        /// Filled by SetUpPathsAndCopySettingsFile; null until a load or save has run.
        /// </summary>
        public string RoamingSettingsPath { get; set; }

        /// <summary>
        /// The settings file inside RoamingSettingsPath; likewise unset before the first load or
        /// save.
        /// </summary>
        private string SettingsFilePath { get; set; }

        public string CalloutText
        {
            // Read from the registry on the first get only, since the fallback keeps the cached
            // value non-null.
            get { return _calloutText ?? (_calloutText = GetCalloutTextFromRegistry()); }
        }

        internal void SetTestCalloutText(string text)
        {
            // Setting null here makes the next CalloutText get read the registry again.
            _calloutText = text;
        }

        /// <summary>
        /// Any failure, such as a missing key (null key gives a caught exception) or a non-string
        /// value, falls back to "Jallenex".
        /// </summary>
        internal virtual string GetCalloutTextFromRegistry()
        {
            string calloutText = null;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Jallenex\ArcMapToolBarImgNav\"))
                {
                    calloutText = (string)key.GetValue("CalloutText");
                }
            }
            catch (Exception)
            {
            }
            return calloutText ?? "Jallenex";
        }

        /// <summary>
        /// Text from the file, exposed only by writing it to the registry in
        /// SetVersionWarningsRegistryKey.
        /// </summary>
        private string VersionWarnings { get; set; }

        public void LoadSettingsFile()
        {
            // Runs before opening, so a missing roaming file can first be seeded from another
            // folder.
            SetUpPathsAndCopySettingsFile();
            Stream inputStream = null;
            try
            {
                inputStream = File.OpenRead(SettingsFilePath);
            }
            catch (Exception ex)
            {
                _logger.Warn("Error loading settings, continuing with default values.", ex);
            }

            // A null stream makes the StreamReader constructor throw inside LoadSettings' try,
            // which restores defaults; when the stream did open, disposing the reader also closes
            // it.
            LoadSettings(inputStream);
        }

        /// <summary>
        /// Builds every path from the current user's folders with backslash separators. An existing
        /// roaming file is kept as it is. Otherwise a copy in local application data is moved in,
        /// so it no longer exists there; failing that, a copy in common application data under
        /// Jallenex is copied and the source is left in place. When neither exists, no file is
        /// created here: SaveSettingsFile creates one later, and LoadSettingsFile fails to open it
        /// and uses defaults.
        /// </summary>
        internal virtual void SetUpPathsAndCopySettingsFile()
        {
            string oldDefaultSettingsFilePath = string.Format(@"{0}\{1}",
                _environmentInfo.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), SettingsFileName);
            string newDefaultSettingsFilePath = string.Format(@"{0}\{1}\{2}",
                _environmentInfo.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Jallenex",
                SettingsFileName);
            RoamingSettingsPath = string.Format(@"{0}\{1}",
                _environmentInfo.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Jallenex");
            SettingsFilePath = string.Format(@"{0}\{1}", RoamingSettingsPath, SettingsFileName);

            if (!Directory.Exists(RoamingSettingsPath))
            {
                Directory.CreateDirectory(RoamingSettingsPath);
            }

            if (!File.Exists(SettingsFilePath))
            {
                if (File.Exists(oldDefaultSettingsFilePath))
                {
                    File.Move(oldDefaultSettingsFilePath, SettingsFilePath);
                }
                else if (File.Exists(newDefaultSettingsFilePath))
                {
                    File.Copy(newDefaultSettingsFilePath, SettingsFilePath);
                }
            }
        }

        /// <summary>
        /// The stream is disposed on return, through the StreamReader. Metrics, NodeId and the
        /// registry values are updated even when the read failed, using whatever settings are then
        /// in place.
        /// </summary>
        public void LoadSettings(Stream inputStream)
        {
            // Clearing prevents duplicate-key exceptions from Hashtable.Add when the same instance
            // loads again.
            SettingsArray.Clear();
            try
            {
                // The using sits inside the try, so a null stream or a file that ends early lands
                // in the catch.
                using (_inputReader = new StreamReader(inputStream))
                {
                    DisplayCompass = ReadBool("Display Compass");
                    Units = ReadShort("Units");
                    DisplayFootprint = ReadBool("Display Footprint");
                    DisplayLocation = ReadBool("Display Location");
                    LabelWeight = ReadInt("Label Weight");
                    RotateMap = ReadBool("Rotate Map");
                    ZoomToPolygon = ReadBool("Zoom To Polygon");
                    DisplayViewRegion = ReadBool("Display View Region");
                    OverlaySelected = ReadBool("Overlay Selected");
                    OverlayAll = ReadBool("Overlay All");
                    OverlayNone = ReadBool("Overlay None");
                    OverlayOpacity = ReadBool("Overlay Opacity");
                    ImageOnly = ReadBool("Image Only");
                    ExternalCoordConvr = ReadBool("External Coordinate Conversion");
                    DisplayViewOptimized = ReadBool("Display View Optimized");
                    // With a minimum of 0, a negative value such as -2 becomes 0, and 0 is also
                    // what SettingsArray records.
                    ExtractType = ReadInt("Extract Type", 0);
                    // Read as the full line because the name can contain spaces, as the default
                    // "Extract Tool" does.
                    ExtractFileName = ReadLine("Extract File Name");
                    RemoveExtractedCompass = ReadBool("Remove Extracted Compass");
                    RemoveExtractedOverlays = ReadBool("Remove Extracted Overlays");
                    RemoveExtractedShotDate = ReadBool("Remove Extracted ShotDate");
                    PointCountLimit = ReadInt("Point Count Limit");
                    // Reads with a null name still consume their line but add no SettingsArray
                    // entry.
                    LicensePath = ReadLine(null);
                    CheckUpdates = ReadBool(null);
                    UiMessages = ReadBool("Jallenex GDAL UI Messages");
                    VersionWarnings = ReadWord("Jallenex GDAL Version Warnings");
                    DisplayCountourLines = ReadBool("Display Contour Lines");
                    DisplayStreetLines = ReadBool(null);
                    DisplayJallenexParcelLayer = ReadBool(null);
                    MajorDistance = ReadLine("Major Contour Distance");
                    MinorDistance = ReadLine("Minor Contour Distance");
                    MajorColor = ReadLine("Major Contour Color");
                    MinorColor = ReadLine("Minor Countour Color");
                    SyncMapToImage = ReadBool("Sync Map To Image");
                    SyncImageToMap = ReadBool("Sync Image To Map");
                    // From here on the lines are read with ReadLine, which returns null at end of
                    // file instead of throwing, so a file that ends after the Sync lines leaves
                    // these values null without a reset.
                    RememberMe = ReadLine(null);
                    UserName = ReadLine(null);
                    Password = ReadLine(null);
                    ReadLine(null); // unused
                    ApiKey = ReadLine(null);
                    SecretKey = ReadLine(null);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("The Jallenex settings file could not be read", ex);
                SetDefaults();
            }

            // Runs after the catch as well, so a failed read still derives metrics and NodeId from
            // the default empty LicensePath.
            GetOptOutMetricsAndNodeId();
            SettingsArray.Add("Metrics Option", OptOutMetrics ? "True" : "False");
            // Outside the try, so a failure to open the registry key propagates to the caller
            // after the settings are loaded.
            SetRegistryKeys();
        }

        /// <summary>
        /// Only the exact first word "1" gives true; "0", "true", an empty line or any other text
        /// gives false. The raw word is what gets recorded.
        /// </summary>
        private bool ReadBool(string settingName)
        {
            string valueString = ReadFirstWord();
            AddSettingToHashtable(settingName, valueString);
            return valueString == "1";
        }

        /// <summary>
        /// Convert.ToInt16 throws on empty or non-numeric text, or on a value outside
        /// -32768..32767, which aborts the whole load.
        /// </summary>
        private short ReadShort(string settingName)
        {
            string valueString = ReadFirstWord();
            AddSettingToHashtable(settingName, valueString);
            return Convert.ToInt16(valueString);
        }

        /// <summary>
        /// Commas are removed before parsing so that WriteInt's "N0" output reads back, and the
        /// value is then clamped to [min, max]. For example, "1,500" becomes 1500, and with min 0,
        /// "-4" becomes 0. A non-numeric word throws and aborts the load.
        /// </summary>
        private int ReadInt(string settingName, int min = int.MinValue, int max = int.MaxValue)
        {
            string valueString = ReadFirstWord();
            valueString = new string(valueString.Where(x => x != ',').ToArray());
            int value = Convert.ToInt32(valueString);
            value = Math.Max(value, min);
            value = Math.Min(value, max);
            AddSettingToHashtable(settingName, value.ToString());
            return value;
        }

        private string ReadLine(string settingName)
        {
            string value = _inputReader.ReadLine();
            AddSettingToHashtable(settingName, value);
            return value;
        }

        private string ReadWord(string settingName)
        {
            string value = ReadFirstWord();
            AddSettingToHashtable(settingName, value);
            return value;
        }

        /// <summary>
        /// String.Split() with no arguments splits on whitespace, so "1  Compass Display ..."
        /// yields "1", while a line starting with whitespace yields an empty first word. At end of
        /// file the line is null and Split throws, which ends the load.
        /// </summary>
        private string ReadFirstWord()
        {
            string line = _inputReader.ReadLine();
            var words = line.Split();
            return words.FirstOrDefault();
        }

        /// <summary>
        /// Hashtable.Add throws on a repeated name, so each named read must use a distinct name.
        /// </summary>
        private void AddSettingToHashtable(string settingName, string value)
        {
            if (!string.IsNullOrEmpty(settingName))
            {
                SettingsArray.Add(settingName, value);
            }
        }

        /// <summary>
        /// OptOutMetrics stays false unless a license file is named and the license wrapper reports
        /// metrics disabled for it. Without a license path, NodeId comes from GatherNodeId. With
        /// one, NodeId comes from the license; if reading it throws, the error is logged and NodeId
        /// keeps its previous value.
        /// </summary>
        private void GetOptOutMetricsAndNodeId()
        {
            OptOutMetrics = false;
            if (LicensePath == "")
            {
                NodeId = _licenseInfo.GatherNodeId();
                _logger.Info("Optional Jallenex License. Jallenex License file in text box will allow your license options to be loaded.");
                return;
            }

            try
            {
                var license = _licenseInfo.LicenseInformation(LicensePath);
                NodeId = license.NodeId;
                if (_licenseInfo.LicenseDisabledMetrics(LicensePath))
                {
                    OptOutMetrics = true;
                }
            }
            catch (Exception)
            {
                _logger.Error("The Jallenex License file is not valid.");
            }
        }

        /// <summary>
        /// Each group of values is written in its own try, so one failed write is logged without
        /// blocking the others.
        /// </summary>
        internal virtual void SetRegistryKeys()
        {
            using (RegistryKey pictKey = Registry.CurrentUser.CreateSubKey(@"Software\Jallenex\ESRI\"))
            {
                if (pictKey != null)
                {
                    SetLicenseRegistryKeys(pictKey);
                    SetUiMessagesRegistryKey(pictKey);
                    SetVersionWarningsRegistryKey(pictKey);
                }
                else
                {
                    throw new Exception(string.Format("Error creating registry key {0}.", @"Software\Jallenex\ESRI\"));
                }
            }
        }

        private void SetLicenseRegistryKeys(RegistryKey registryKey)
        {
            try
            {
                registryKey.SetValue("License", LicensePath);
                // AuthStr comes from the license wrapper, not from this class's settings.
                registryKey.SetValue("AuthStr", _licenseInfo.GetAuthorizationString());
            }
            catch (Exception ex)
            {
                _logger.Error("Error setting registry keys.", ex);
            }
        }

        private void SetUiMessagesRegistryKey(RegistryKey registryKey)
        {
            try
            {
                // Stored as the text "1" or "0", the same encoding the file uses for booleans.
                registryKey.SetValue("UIMessages", UiMessages ? "1" : "0");
            }
            catch (Exception ex)
            {
                _logger.Error("Error setting registry key.", ex);
            }
        }

        private void SetVersionWarningsRegistryKey(RegistryKey registryKey)
        {
            try
            {
                registryKey.SetValue("VersionWarnings", VersionWarnings);
            }
            catch (Exception ex)
            {
                _logger.Error("Error setting registry key.", ex);
            }
        }

        /// <summary>
        /// Paths are resolved first, so a save may also migrate a file just before File.Create
        /// truncates or creates it; the FileStream is closed after SaveSettings flushes.
        /// </summary>
        public void SaveSettingsFile()
        {
            SetUpPathsAndCopySettingsFile();
            using (FileStream settingsStream = File.Create(SettingsFilePath))
            {
                SaveSettings(settingsStream);
            }
        }

        public void SaveSettings(Stream outputStream)
        {
            // UTF-8 without a byte order mark, as LoadSettings reads it. The writer is not disposed,
            // so the caller's stream remains open.
            _outputWriter = new StreamWriter(outputStream, new UTF8Encoding(false));

            // Every line starts with its value; anything after two spaces is a readable note that
            // ReadFirstWord discards. The order and the line count must mirror LoadSettings.
            WriteBool(DisplayCompass, "Compass Display (0 - Off  1 = On)");
            WriteShort(Units, "Units  (0 = Meters, 1 = Feet)");
            WriteBool(DisplayFootprint, "Footprint Display (0 - Off  1 = On)");
            WriteBool(DisplayLocation, "Location Display (0 - Off  1 = On)");
            WriteInt(LabelWeight, "0 - full, 1 - mostly, 2 - some, 3 - no overlap");
            WriteBool(RotateMap, "Rotate Map to Image dir. (0 - Off  1 = On)");
            WriteBool(ZoomToPolygon, "Zoom Map to Image Footprint. (0 - Off  1 = On)");
            WriteBool(DisplayViewRegion, "Display View Region. (0 - Off  1 = On)");
            WriteBool(OverlaySelected, "Overlay Selected Elements. (0 - Off  1 = On)");
            WriteBool(OverlayAll, "Overlay All Elements. (0 - Off  1 = On)");
            WriteBool(OverlayNone, "Overlay No Elements. (0 - Off  1 = On)");
            // Only the note text changes with the value; the value written is still 0 or 1.
            WriteBool(OverlayOpacity, OverlayOpacity ? "Enable Layer Fill Color. (0 - Off  1 = On)" : "Disable Layer Fill Color. (0 - Off  1 = On)");
            WriteBool(ImageOnly, ImageOnly ? "View Data Layer View Only. (0 - Off  1 = On)" : "View Data Layer for Image. (0 - Off  1 = On)");
            WriteBool(ExternalCoordConvr, "ExternalCood. (0 - Off  1 = On)");
            // Written as fixed text rather than from DisplayViewOptimized, so it reloads as false;
            // the GDAL version warnings, street lines and parcel layer lines below are likewise
            // fixed at 1.
            WriteString("0  Optimized View Updates. (0 - Off  1 = On)", null);
            WriteInt(ExtractType, "File Type - 0 = jpg, 1 = bmp, 2 = tif, 3 = j2k");
            // No note, because LoadSettings reads this line whole and a note would become part of
            // the name.
            WriteString(ExtractFileName);
            WriteBool(RemoveExtractedCompass, "Remove Compass from extracted images. (0 - Off  1 = On)");
            WriteBool(RemoveExtractedOverlays, "Remove Overlays from extracted images. (0 - Off  1 = On)");
            WriteBool(RemoveExtractedShotDate, "Remove ShotDate from extracted images. (0 - Off  1 = On)");
            WriteInt(PointCountLimit);
            WriteString(LicensePath);
            WriteBool(CheckUpdates, "Check For Updates (0 - Off  1 = On)");
            WriteBool(UiMessages, "GDAL UI Messages (0 - Off  1 = On)");
            WriteString("1  GDAL Version Warnings (0 - Off  1 = On)");
            WriteBool(DisplayCountourLines, "Display Contour Lines (0 - Off  1 = On)");
            WriteString("1  Display street Lines (0 - Off  1 = On)", null);
            WriteString("1  Display Jallenex Parcel Layer (0 - Off  1 = On)", null);
            WriteString(MajorDistance);
            WriteString(MinorDistance);
            WriteString(MajorColor);
            WriteString(MinorColor);
            WriteBool(SyncMapToImage, "Sync Map To Image. (0 - Off  1 = On)");
            WriteBool(SyncImageToMap, "Sync Image To Map. (0 - Off  1 = On)");
            WriteString(RememberMe);
            WriteString(UserName);
            WriteString(Password);
            // Fills the line that LoadSettings reads and discards.
            WriteInt(2, "UNUSED");
            WriteString(ApiKey);
            WriteString(SecretKey);
            _outputWriter.Flush();
        }

        private void WriteBool(bool value, string description = null)
        {
            _outputWriter.Write(value ? "1" : "0");
            WriteDescription(description);
        }

        private void WriteShort(short value, string description = null)
        {
            _outputWriter.Write(value);
            WriteDescription(description);
        }

        private void WriteInt(int value, string description = null)
        {
            // "N0" formats with the invariant group separator, e.g. 1000 becomes "1,000"; ReadInt
            // strips the commas.
            _outputWriter.Write(value.ToString("N0", CultureInfo.InvariantCulture));
            WriteDescription(description);
        }

        private void WriteString(string value, string description = null)
        {
            _outputWriter.Write(value);
            WriteDescription(description);
        }

        /// <summary>
        /// A null note ends the line right after the value; otherwise two spaces separate the value
        /// from the note, which ReadFirstWord relies on.
        /// </summary>
        private void WriteDescription(string description)
        {
            if (description == null)
            {
                _outputWriter.WriteLine();
            }
            else
            {
                _outputWriter.WriteLine("  {0}", description);
            }
        }
    }
}
