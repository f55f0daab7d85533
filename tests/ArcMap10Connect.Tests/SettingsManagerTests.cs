/*
 * Checks SettingsManager's settings file as a list of lines. Each setting owns a fixed line, and
 * the fixed lines keep their text whatever the settings. A file that fails to parse or ends early
 * loads as the defaults. A comma in an integer line is dropped, and the extract type is clamped at
 * zero. Numbers and non-ASCII text round-trip under a culture that groups digits with '.'. Save
 * and Load convert between a settings object and lines through in-memory UTF-8 streams.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ArcMap10Connect.ConnectAddIn;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class SettingsManagerTests
    {
        // One setting changed from its default: the saved file differs from the defaults' file on
        // that line only, and loading that file gives the setting back and saves the same file.
        [Theory]
        [InlineData(nameof(SettingsManager.DisplayCompass), 0, false)]
        [InlineData(nameof(SettingsManager.Units), 1, (short)0)]
        [InlineData(nameof(SettingsManager.DisplayFootprint), 2, true)]
        [InlineData(nameof(SettingsManager.DisplayLocation), 3, true)]
        [InlineData(nameof(SettingsManager.LabelWeight), 4, 3)]
        [InlineData(nameof(SettingsManager.RotateMap), 5, true)]
        [InlineData(nameof(SettingsManager.ZoomToPolygon), 6, true)]
        [InlineData(nameof(SettingsManager.DisplayViewRegion), 7, true)]
        [InlineData(nameof(SettingsManager.OverlaySelected), 8, true)]
        [InlineData(nameof(SettingsManager.OverlayAll), 9, true)]
        [InlineData(nameof(SettingsManager.OverlayNone), 10, false)]
        [InlineData(nameof(SettingsManager.OverlayOpacity), 11, true)]
        [InlineData(nameof(SettingsManager.ImageOnly), 12, true)]
        [InlineData(nameof(SettingsManager.ExternalCoordConvr), 13, true)]
        [InlineData(nameof(SettingsManager.ExtractType), 15, 2)]
        [InlineData(nameof(SettingsManager.ExtractFileName), 16, "Roof Extract")]
        [InlineData(nameof(SettingsManager.RemoveExtractedCompass), 17, true)]
        [InlineData(nameof(SettingsManager.RemoveExtractedOverlays), 18, true)]
        [InlineData(nameof(SettingsManager.RemoveExtractedShotDate), 19, true)]
        [InlineData(nameof(SettingsManager.PointCountLimit), 20, 2500)]
        [InlineData(nameof(SettingsManager.LicensePath), 21, "/licences/site.lic")]
        [InlineData(nameof(SettingsManager.CheckUpdates), 22, true)]
        [InlineData(nameof(SettingsManager.UiMessages), 23, false)]
        [InlineData(nameof(SettingsManager.DisplayCountourLines), 25, true)]
        [InlineData(nameof(SettingsManager.MajorDistance), 28, "50")]
        [InlineData(nameof(SettingsManager.MinorDistance), 29, "10")]
        [InlineData(nameof(SettingsManager.MajorColor), 30, "#FF0000")]
        [InlineData(nameof(SettingsManager.MinorColor), 31, "#00FF00")]
        [InlineData(nameof(SettingsManager.SyncMapToImage), 32, true)]
        [InlineData(nameof(SettingsManager.SyncImageToMap), 33, true)]
        [InlineData(nameof(SettingsManager.RememberMe), 34, "True")]
        [InlineData(nameof(SettingsManager.UserName), 35, "surveyor")]
        [InlineData(nameof(SettingsManager.Password), 36, "c2VjcmV0")]
        [InlineData(nameof(SettingsManager.ApiKey), 38, "key-1")]
        [InlineData(nameof(SettingsManager.SecretKey), 39, "secret-1")]
        public void EachSettingIsSavedOnItsLineAndLoadedBackFromIt(string name, int line, object value)
        {
            // The defaults are saved first, so each case compares against an unchanged baseline
            // rather than hard-coded text.
            List<string> defaults = Save(TestHost.NewSettings());
            SettingsManager changed = TestHost.NewSettings();
            // Sets the property by name through reflection, so the value's runtime type must match
            // the property's type: (short)0 for Units, and ints for the integer settings.
            typeof(SettingsManager).GetProperty(name).SetValue(changed, value);

            List<string> lines = Save(changed);
            Assert.Equal(defaults.Count, lines.Count);
            Assert.Equal(new[] { line }, Enumerable.Range(0, lines.Count).Where(i => lines[i] != defaults[i]));

            SettingsManager loaded = Load(lines);
            Assert.Equal(value, typeof(SettingsManager).GetProperty(name).GetValue(loaded));
            // Saving the loaded object must reproduce the same lines, so loading loses nothing for
            // this setting.
            Assert.Equal(lines, Save(loaded));
        }

        [Fact]
        public void FixedLinesKeepTheirPlacesWhateverTheSettings()
        {
            SettingsManager settings = TestHost.NewSettings();
            settings.DisplayViewOptimized = true;
            settings.DisplayStreetLines = false;
            settings.DisplayJallenexParcelLayer = false;

            List<string> lines = Save(settings);
            // Indices 14, 24, 26, 27 and 37 belong to no InlineData setting and are checked here
            // instead.
            Assert.Equal(40, lines.Count);
            Assert.Equal("0  Optimized View Updates. (0 - Off  1 = On)", lines[14]);
            Assert.Equal("1  GDAL Version Warnings (0 - Off  1 = On)", lines[24]);
            Assert.Equal("1  Display street Lines (0 - Off  1 = On)", lines[26]);
            Assert.Equal("1  Display Jallenex Parcel Layer (0 - Off  1 = On)", lines[27]);
            Assert.Equal("2  UNUSED", lines[37]);
            // The fixed GDAL line is still read into SettingsArray under its key.
            Assert.Equal("1", Load(lines).SettingsArray["Jallenex GDAL Version Warnings"]);
        }

        // A non-numeric Units line: the whole file falls back to the defaults.
        [Fact]
        public void NonNumericLineFallsBackToDefaults()
        {
            SettingsManager changed = TestHost.NewSettings();
            changed.DisplayCompass = false;
            changed.Units = 0;
            changed.OverlayNone = false;
            changed.ExtractFileName = "Roof Extract";
            changed.PointCountLimit = 2500;
            List<string> lines = Save(changed);
            lines[1] = "feet  Units  (0 = Meters, 1 = Feet)";

            SettingsManager loaded = Load(lines);
            Assert.Equal(Save(TestHost.NewSettings()), Save(loaded));
            // After the fallback, SettingsArray holds only the Metrics Option entry.
            Assert.Equal(new object[] { "Metrics Option" }, loaded.SettingsArray.Keys.Cast<object>());
        }

        [Fact]
        public void ShortFileAlsoResetsTheSettingsReadBeforeTheBreak()
        {
            SettingsManager changed = TestHost.NewSettings();
            changed.DisplayFootprint = true;
            changed.LabelWeight = 3;
            List<string> lines = Save(changed).Take(20).ToList();

            Assert.Equal(Save(TestHost.NewSettings()), Save(Load(lines)));
        }

        [Fact]
        public void IntegersReadWithoutCommasAndExtractTypeIsClampedToZero()
        {
            List<string> lines = Save(TestHost.NewSettings());
            lines[15] = "-3  File Type - 0 = jpg, 1 = bmp, 2 = tif, 3 = j2k";
            lines[20] = "12,345";

            SettingsManager loaded = Load(lines);
            Assert.Equal(12345, loaded.PointCountLimit);
            Assert.Equal("12345", loaded.SettingsArray["Point Count Limit"]);
            // -3 becomes 0 both in the property and in SettingsArray.
            Assert.Equal(0, loaded.ExtractType);
            Assert.Equal("0", loaded.SettingsArray["Extract Type"]);
        }

        // Under a culture that groups digits with '.', and with text outside ASCII, the settings
        // come back as saved.
        [Fact]
        public void NumbersAndTextComeBackWhateverTheCulture()
        {
            // Under de-DE a grouped 2500 is written 2.500, yet the round trip must still give
            // 2500.
            using (new CultureScope("de-DE"))
            {
                SettingsManager changed = TestHost.NewSettings();
                changed.PointCountLimit = 2500;
                // ë takes two bytes in UTF-8, the encoding Save and Load use for the stream.
                changed.UserName = "Zo\u00eb";

                SettingsManager loaded = Load(Save(changed));
                Assert.Equal(2500, loaded.PointCountLimit);
                Assert.Equal("Zo\u00eb", loaded.UserName);
            }
        }

        private static List<string> Save(SettingsManager settings)
        {
            // ToArray returns all written bytes whatever the stream's position, so no rewind is
            // needed after SaveSettings.
            var stream = new MemoryStream();
            settings.SaveSettings(stream);
            var lines = new List<string>();
            // ReadLine splits on \n or \r\n and adds no empty entry for a final line break.
            using (var reader = new StringReader(Encoding.UTF8.GetString(stream.ToArray())))
            {
                for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    lines.Add(line);
            }
            return lines;
        }

        private static SettingsManager Load(IEnumerable<string> lines)
        {
            SettingsManager settings = TestHost.NewSettings();
            // Each line is given a trailing \n, including the last one.
            settings.LoadSettings(new MemoryStream(Encoding.UTF8.GetBytes(string.Concat(lines.Select(l => l + "\n")))));
            return settings;
        }
    }
}
