/*
 * Checks the add-in's viewer buttons, found through ArcMap's command lookup. Each button stays
 * disabled until InitializeImageViewer has run; after that, a click sends its call to the
 * recording viewer that FreshExtension installs, and the test reads the last entry of that
 * viewer's Calls list. The file also covers the feedback form and the handled failure of the help
 * command.
 */
using System.Linq;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;
using ArcMap10Connect.ConnectAddIn.Properties;
using ArcMap10Connect.UI;
using Xunit;
using Button = ESRI.ArcGIS.Desktop.AddIns.Button;

namespace ArcMap10Connect.Tests
{
    public class ViewerButtonTests
    {
        [Fact]
        public void ViewerToolsAreEnabledOnceTheViewerIsUpAndOneIsSelectedAtATime()
        {
            var fresh = new FreshExtension();
            var tools = new (string Id, string Name)[]
            {
                (ThisAddIn.IDs.PanTool, PanTool.ToolName), (ThisAddIn.IDs.DistanceTool, DistanceTool.ToolName),
                (ThisAddIn.IDs.HeightTool, HeightTool.ToolName), (ThisAddIn.IDs.AreaTool, AreaTool.ToolName),
                (ThisAddIn.IDs.ElevationTool, ElevationTool.ToolName), (ThisAddIn.IDs.LocationTool, LocationTool.ToolName),
                (ThisAddIn.IDs.BearingTool, BearingTool.ToolName), (ThisAddIn.IDs.ExtractTool, ExtractTool.ToolName),
                (ThisAddIn.IDs.IdentifyTool, IdentifyTool.ToolName)
            };
            // FromID returns the add-in's own instance for each ID, so Selected is read on the
            // same objects that were clicked.
            Button[] buttons = tools.Select(t => TestHost.Command<Button>(t.Id)).ToArray();
            foreach (Button button in buttons)
            {
                // Enabled is refreshed by Update, so each check of it follows a call to Update.
                button.Update();
                Assert.False(button.Enabled);
            }

            // Brings the viewer up; from here on, Update turns the buttons on.
            fresh.Extension.InitializeImageViewer();
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Update();
                Assert.True(buttons[i].Enabled);
                buttons[i].Click();
                Assert.Equal("SetTool(" + tools[i].Name + ")", fresh.Viewer.Calls.Last());
                // Clicking a tool deselects the one before it: only the clicked button reports
                // Selected through the IToggleButton cast.
                Assert.Equal(new[] { buttons[i] }, buttons.Where(b => ((IToggleButton)b).Selected));
            }
        }

        [Theory]
        [InlineData("Jallenex_International_ArcMap10Connect_ConnectAddIn_SaveOrthoImageTool", "SetTool(SaveImageTool)")]
        [InlineData("Jallenex_International_ArcMap10Connect_ConnectAddIn_SearchAddressTool", "SetTool(SearchTool)")]
        [InlineData("Jallenex_International_ArcMap10Connect_ConnectAddIn_ClearAnnoTool", "ClearAnnotations()")]
        [InlineData("Jallenex_International_ArcMap10Connect_ConnectAddIn_LogOutTool", "LogOut()")]
        public void ViewerCommandButtonsInvokeTheViewer(string id, string call)
        {
            var fresh = new FreshExtension();
            var button = TestHost.Command<Button>(id);
            button.Update();
            Assert.False(button.Enabled);
            fresh.Extension.InitializeImageViewer();
            button.Update();
            Assert.True(button.Enabled);

            // Each ID maps to one viewer call: two of these buttons choose a tool, and the other
            // two call the viewer's own methods.
            button.Click();
            Assert.Equal(call, fresh.Viewer.Calls.Last());
        }

        [Fact]
        public void FeedbackOpensTheFeedbackForm()
        {
            TestHost.Load();
            TestHost.Command<FeedbackTool>(ThisAddIn.IDs.FeedbackTool).Click();
            // Click returns while the form is still open, so the form is shown modeless; Single
            // also fails if an earlier test left one open.
            FeedbackForm form = Application.OpenForms.OfType<FeedbackForm>().Single();
            Assert.Contains(Resources.ContactEmail, form.emailLabel.Text);
            Assert.Contains(Resources.ContactPhone, form.phoneLabel.Text);
            form.closeButton.PerformClick();
            // The close button removes the form from OpenForms.
            Assert.Empty(Application.OpenForms.OfType<FeedbackForm>());
        }

        [Fact]
        public void HelpHandsTheHelpPageToTheDesktop()
        {
            // Mono here has no desktop to open a URL with, so the hand-over fails, and the failure
            // is handled: logged and shown on the viewer's status bar.
            var fresh = new FreshExtension();
            TestHost.Command<HelpTool>(ThisAddIn.IDs.HelpTool).Click();
            Assert.StartsWith("Error: ", fresh.Viewer.LeftStatus);
        }
    }
}
