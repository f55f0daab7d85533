/*
 * Drives the settings dialog end to end inside the loaded add-in. Dialogs.WhenShown arms a timer
 * before the modal form opens. Its callback then acts on the form from within the modal loop, so
 * the call that opens the form returns only after the callback has closed it. The first test
 * checks what the form shows, what OK writes to the settings file and what OK pushes to the
 * recording viewer. The second test swaps the extension's UpdateChecker between clicks to see each
 * label the check can show.
 */
using System;
using System.IO;
using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.ConnectAddIn.Properties;
using ArcMap10Connect.UI;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsButtonShowsStoredSettingsAndOkSavesAndAppliesThem()
        {
            JallenexExtension extension = TestHost.Load();
            var viewer = new RecordingViewer();
            extension._imageViewerWindow = viewer;
            extension.Settings.MajorColor = "#123456";
            extension.Settings.DisplayCompass = true;
            // Saved first, so the file and the in-memory settings agree before the form opens.
            extension.Settings.SaveSettingsFile();

            string shownColor = null;
            using (Dialogs.WhenShown<SettingsForm>(form =>
            {
                shownColor = form.majorColorTextBox.Text;
                form.displayCompassCheckBox.Checked = false;
                form.unitsComboBox.SelectedIndex = 0;
                form.okButton.PerformClick();
            }))
            {
                var button = TestHost.Command<SettingsButton>(ThisAddIn.IDs.SettingsButton);
                button.Update();
                // Click blocks in the form's modal loop until the callback presses OK; leaving the
                // using block then disposes the timer.
                button.Click();
            }

            Assert.Equal("#123456", shownColor);
            // A separate SettingsManager reads the file back, which shows that OK saved the
            // changes and did not only change memory.
            var stored = new SettingsManager();
            stored.LoadSettingsFile();
            Assert.False(stored.DisplayCompass);
            Assert.Equal(0, stored.Units);
            // Reloaded from the file: the settings table is rebuilt only by a load.
            Assert.Equal("0", extension.Settings.SettingsArray["Display Compass"]);
            Assert.Equal(1, extension.MetricsRecorder.GetCounter("SettingsUpdateCount"));
            Assert.Contains("SetUnits(0)", viewer.Calls);
            Assert.Contains("HideCompass()", viewer.Calls);
        }

        [Fact]
        public void CheckForUpdatesButtonShowsNewVersionUpToDateOrError()
        {
            JallenexExtension extension = TestHost.Load();
            // The update server's version file in stubs/updates, found by the path of the URL.
            string updates = Path.GetFullPath(Path.Combine(TestHost.AddInFolder, "../../../../../stubs/updates"));
            var answers = new[]
            {
                new HttpDouble(url => File.ReadAllText(updates + new Uri(url).AbsolutePath)),
                new HttpDouble(url => new ApplicationInfo().GetCurrentProductVersion()),
                new HttpDouble(url => throw new System.Net.WebException("no server"))
            };
            var shown = new string[answers.Length];
            using (Dialogs.WhenShown<SettingsForm>(form =>
            {
                for (int i = 0; i < answers.Length; i++)
                {
                    // A new checker for each answer, since a checker keeps a successful answer and
                    // would not ask the server again.
                    extension.UpdateChecker = new UpdateChecker(new ApplicationInfo(), answers[i]);
                    form.checkForUpdatesButton.PerformClick();
                    shown[i] = form.checkForUpdatesLabel.Text;
                }
                form.cancelButton.PerformClick();
            }))
            {
                extension.DisplaySettingsForm();
            }

            Assert.Equal(Resources.NewVersionAvailable2 + " 10.3.2.0", shown[0]);
            Assert.Equal(Resources.UpToDate, shown[1]);
            Assert.Equal(Resources.ErrorCheckingVersion, shown[2]);
        }
    }
}
