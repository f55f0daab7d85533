/*
 * A dialog that copies the extension's shared settings object into its check boxes, drop-down
 * lists and text boxes whenever it becomes visible. On OK it writes them back, saves the settings
 * file and raises SettingsChanged. Cancel closes without writing, so the settings object keeps its
 * values and the next showing reloads them over any unsaved edits. The update check is handed off:
 * the button clears the result label and raises CheckForUpdatesEvent, and
 * SetCheckForUpdatesResponse fills the label. LogMsg appends lines to a read-only log box, which
 * OK uses to report a failed save.
 */
using System;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;

namespace ArcMap10Connect.UI
{
    /// <summary>
    /// Settings dialog of the add-in. It edits the extension's settings (JallenexExtension.Settings)
    /// and saves them to the settings file.
    /// </summary>
    public class SettingsForm : Form, ISettingsForm
    {
        #region Class Members

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.CheckBox displayCompassCheckBox;
        internal System.Windows.Forms.CheckBox displayFootprintCheckBox;
        internal System.Windows.Forms.CheckBox displayLocationCheckBox;
        internal System.Windows.Forms.CheckBox displayViewRegionCheckBox;
        internal System.Windows.Forms.CheckBox zoomToPolygonCheckBox;
        internal System.Windows.Forms.CheckBox rotateMapCheckBox;
        internal System.Windows.Forms.CheckBox syncMapToImageCheckBox;
        internal System.Windows.Forms.CheckBox syncImageToMapCheckBox;
        internal System.Windows.Forms.CheckBox overlaySelectedCheckBox;
        internal System.Windows.Forms.CheckBox overlayAllCheckBox;
        internal System.Windows.Forms.CheckBox overlayNoneCheckBox;
        internal System.Windows.Forms.CheckBox overlayOpacityCheckBox;
        internal System.Windows.Forms.CheckBox imageOnlyCheckBox;
        internal System.Windows.Forms.CheckBox externalCoordConvrCheckBox;
        internal System.Windows.Forms.CheckBox checkUpdatesCheckBox;
        private System.Windows.Forms.Label unitsLabel;
        /// <summary>
        /// The items are Meters and Feet, and the selected index is what gets stored, so a stored
        /// Units value of 0 means meters and 1 means feet.
        /// </summary>
        internal System.Windows.Forms.ComboBox unitsComboBox;
        private System.Windows.Forms.Label labelWeightLabel;
        /// <summary>
        /// The four overlap choices are stored by index, from 0 for full overlap through 3 for no
        /// overlap.
        /// </summary>
        internal System.Windows.Forms.ComboBox labelWeightComboBox;
        private System.Windows.Forms.Label extractTypeLabel;
        /// <summary>
        /// The choice is stored by index into jpg, bmp, tif and j2k, so reordering the items would
        /// change what the stored values mean.
        /// </summary>
        internal System.Windows.Forms.ComboBox extractTypeComboBox;
        private System.Windows.Forms.Label extractFileNameLabel;
        internal System.Windows.Forms.TextBox extractFileNameTextBox;
        internal System.Windows.Forms.CheckBox removeExtractedCompassCheckBox;
        internal System.Windows.Forms.CheckBox removeExtractedOverlaysCheckBox;
        internal System.Windows.Forms.CheckBox removeExtractedShotDateCheckBox;
        internal System.Windows.Forms.CheckBox displayCountourLinesCheckBox;
        private System.Windows.Forms.Label majorDistanceLabel;
        internal System.Windows.Forms.TextBox majorDistanceTextBox;
        private System.Windows.Forms.Label minorDistanceLabel;
        internal System.Windows.Forms.TextBox minorDistanceTextBox;
        private System.Windows.Forms.Label majorColorLabel;
        internal System.Windows.Forms.TextBox majorColorTextBox;
        private System.Windows.Forms.Label minorColorLabel;
        internal System.Windows.Forms.TextBox minorColorTextBox;
        private System.Windows.Forms.Label licensePathLabel;
        internal System.Windows.Forms.TextBox licensePathTextBox;
        internal System.Windows.Forms.Button checkForUpdatesButton;
        /// <summary>
        /// The designer leaves this empty; the update button clears it and
        /// SetCheckForUpdatesResponse fills it.
        /// </summary>
        internal System.Windows.Forms.Label checkForUpdatesLabel;
        private System.Windows.Forms.Label logLabel;
        internal System.Windows.Forms.TextBox logTextBox;
        internal System.Windows.Forms.Button okButton;
        internal System.Windows.Forms.Button cancelButton;

        #endregion

        #region Constructors

        public SettingsForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised only after a save has succeeded, and before the form closes.
        /// </summary>
        public event ISettingsForm.SettingsChangedEventHandler SettingsChanged;

        /// <summary>
        /// Raised with empty event arguments. The form makes no request itself, and the label is
        /// filled only when SetCheckForUpdatesResponse is called.
        /// </summary>
        public event ISettingsForm.CheckForUpdatesEventEventHandler CheckForUpdatesEvent;

        #endregion

        #region Methods

        /// <summary>
        /// Looked up through the extension on each use, so load and save both work on the
        /// extension's current settings object; the form keeps no reference of its own.
        /// </summary>
        private static ISettingsManager Settings
        {
            get { return JallenexExtension.GetExtension().Settings; }
        }

        /// <summary>
        /// Fills the controls from the extension's settings. Runs each time the form is shown, so
        /// edits that were cancelled are not shown again.
        /// </summary>
        public void LoadPictSettings()
        {
            // Read once into a local so that every control is filled from the same object.
            ISettingsManager settings = Settings;
            displayCompassCheckBox.Checked = settings.DisplayCompass;
            displayFootprintCheckBox.Checked = settings.DisplayFootprint;
            displayLocationCheckBox.Checked = settings.DisplayLocation;
            displayViewRegionCheckBox.Checked = settings.DisplayViewRegion;
            zoomToPolygonCheckBox.Checked = settings.ZoomToPolygon;
            rotateMapCheckBox.Checked = settings.RotateMap;
            syncMapToImageCheckBox.Checked = settings.SyncMapToImage;
            syncImageToMapCheckBox.Checked = settings.SyncImageToMap;
            overlaySelectedCheckBox.Checked = settings.OverlaySelected;
            overlayAllCheckBox.Checked = settings.OverlayAll;
            overlayNoneCheckBox.Checked = settings.OverlayNone;
            overlayOpacityCheckBox.Checked = settings.OverlayOpacity;
            imageOnlyCheckBox.Checked = settings.ImageOnly;
            externalCoordConvrCheckBox.Checked = settings.ExternalCoordConvr;
            checkUpdatesCheckBox.Checked = settings.CheckUpdates;
            removeExtractedCompassCheckBox.Checked = settings.RemoveExtractedCompass;
            removeExtractedOverlaysCheckBox.Checked = settings.RemoveExtractedOverlays;
            removeExtractedShotDateCheckBox.Checked = settings.RemoveExtractedShotDate;
            displayCountourLinesCheckBox.Checked = settings.DisplayCountourLines;
            // The combo boxes take the stored number as an item index. SelectIndex turns an
            // out-of-range number into no selection, where setting SelectedIndex directly would
            // throw; for example, a Units value of 2 with two items selects nothing.
            SelectIndex(unitsComboBox, settings.Units);
            SelectIndex(labelWeightComboBox, settings.LabelWeight);
            SelectIndex(extractTypeComboBox, settings.ExtractType);
            extractFileNameTextBox.Text = settings.ExtractFileName;
            majorDistanceTextBox.Text = settings.MajorDistance;
            minorDistanceTextBox.Text = settings.MinorDistance;
            majorColorTextBox.Text = settings.MajorColor;
            minorColorTextBox.Text = settings.MinorColor;
            licensePathTextBox.Text = settings.LicensePath;
        }

        /// <summary>
        /// Writes the controls into the extension's settings and saves the settings file. A choice
        /// left without a selection keeps the stored value.
        /// </summary>
        public void SavePictSettings()
        {
            ISettingsManager settings = Settings;
            settings.DisplayCompass = displayCompassCheckBox.Checked;
            settings.DisplayFootprint = displayFootprintCheckBox.Checked;
            settings.DisplayLocation = displayLocationCheckBox.Checked;
            settings.DisplayViewRegion = displayViewRegionCheckBox.Checked;
            settings.ZoomToPolygon = zoomToPolygonCheckBox.Checked;
            settings.RotateMap = rotateMapCheckBox.Checked;
            settings.SyncMapToImage = syncMapToImageCheckBox.Checked;
            settings.SyncImageToMap = syncImageToMapCheckBox.Checked;
            settings.OverlaySelected = overlaySelectedCheckBox.Checked;
            settings.OverlayAll = overlayAllCheckBox.Checked;
            settings.OverlayNone = overlayNoneCheckBox.Checked;
            settings.OverlayOpacity = overlayOpacityCheckBox.Checked;
            settings.ImageOnly = imageOnlyCheckBox.Checked;
            settings.ExternalCoordConvr = externalCoordConvrCheckBox.Checked;
            settings.CheckUpdates = checkUpdatesCheckBox.Checked;
            settings.RemoveExtractedCompass = removeExtractedCompassCheckBox.Checked;
            settings.RemoveExtractedOverlays = removeExtractedOverlaysCheckBox.Checked;
            settings.RemoveExtractedShotDate = removeExtractedShotDateCheckBox.Checked;
            settings.DisplayCountourLines = displayCountourLinesCheckBox.Checked;
            // SelectedIndex is -1 when nothing is selected, as after loading an out-of-range
            // value. Skipping in that case leaves the stored value unchanged instead of writing
            // -1.
            if (unitsComboBox.SelectedIndex >= 0)
            {
                // The index is narrowed to short for the Units property; with two items it can
                // only be 0 or 1.
                settings.Units = (short)unitsComboBox.SelectedIndex;
            }
            if (labelWeightComboBox.SelectedIndex >= 0)
            {
                settings.LabelWeight = labelWeightComboBox.SelectedIndex;
            }
            if (extractTypeComboBox.SelectedIndex >= 0)
            {
                settings.ExtractType = extractTypeComboBox.SelectedIndex;
            }
            // Text fields are saved exactly as typed, with no check of the distances, colors or
            // path.
            settings.ExtractFileName = extractFileNameTextBox.Text;
            settings.MajorDistance = majorDistanceTextBox.Text;
            settings.MinorDistance = minorDistanceTextBox.Text;
            settings.MajorColor = majorColorTextBox.Text;
            settings.MinorColor = minorColorTextBox.Text;
            settings.LicensePath = licensePathTextBox.Text;
            // The file is written only after every property has been set. An exception from here
            // or from any setter reaches okButton_Click, and any properties set before the failure
            // stay changed in memory.
            settings.SaveSettingsFile();
        }

        /// <summary>
        /// Appends one line to the log box; okButton_Click uses it to report a failed save.
        /// </summary>
        public void LogMsg(string msg)
        {
            logTextBox.AppendText(msg + Environment.NewLine);
        }

        /// <summary>
        /// Replaces, rather than appends to, the text that checkForUpdatesButton_Click cleared.
        /// </summary>
        public void SetCheckForUpdatesResponse(string text)
        {
            checkForUpdatesLabel.Text = text;
        }

        /// <summary>
        /// Explicit implementation so that callers holding an ISettingsForm show the form modally;
        /// the dialog result is discarded.
        /// </summary>
        void ISettingsForm.ShowDialog()
        {
            ShowDialog();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Load and Shown are raised only the first time, but the extension shows the same
            // form again on each click of the settings button.
            if (Visible)
            {
                // This runs before the base call, so the controls are already filled when the
                // VisibleChanged event reaches any subscriber.
                LoadPictSettings();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Selects the item at the given index, or nothing when the stored value is out of range.
        /// </summary>
        private static void SelectIndex(ComboBox comboBox, int index)
        {
            // For example, index 3 on labelWeightComboBox, which has four items, selects No
            // overlap, while 4 or -5 gives -1, which means no selection.
            comboBox.SelectedIndex = index >= 0 && index < comboBox.Items.Count ? index : -1;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Saving comes first; if it throws, SettingsChanged is not raised and DialogResult is
            // not set.
            try
            {
                SavePictSettings();
            }
            catch (Exception ex)
            {
                // The form stays open so the user can see the error and try again.
                LogMsg(string.Format("Error saving settings: {0}", ex.Message));
                return;
            }
            // Subscribers run while the form is still open and after the settings have been saved.
            if (SettingsChanged != null)
            {
                SettingsChanged(this, EventArgs.Empty);
            }
            // Under ShowDialog, setting DialogResult ends the modal loop with OK; Close also
            // closes the form when it was shown without ShowDialog.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Nothing is written back, and the next showing reloads the stored values. Escape also
            // arrives here, because this button is the form's CancelButton.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void checkForUpdatesButton_Click(object sender, EventArgs e)
        {
            // Clearing first keeps an older answer from showing while a new check runs, and the
            // label stays empty if no handler is attached.
            checkForUpdatesLabel.Text = "";
            if (CheckForUpdatesEvent != null)
            {
                CheckForUpdatesEvent(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.displayCompassCheckBox = new System.Windows.Forms.CheckBox();
            this.displayFootprintCheckBox = new System.Windows.Forms.CheckBox();
            this.displayLocationCheckBox = new System.Windows.Forms.CheckBox();
            this.displayViewRegionCheckBox = new System.Windows.Forms.CheckBox();
            this.zoomToPolygonCheckBox = new System.Windows.Forms.CheckBox();
            this.rotateMapCheckBox = new System.Windows.Forms.CheckBox();
            this.syncMapToImageCheckBox = new System.Windows.Forms.CheckBox();
            this.syncImageToMapCheckBox = new System.Windows.Forms.CheckBox();
            this.overlaySelectedCheckBox = new System.Windows.Forms.CheckBox();
            this.overlayAllCheckBox = new System.Windows.Forms.CheckBox();
            this.overlayNoneCheckBox = new System.Windows.Forms.CheckBox();
            this.overlayOpacityCheckBox = new System.Windows.Forms.CheckBox();
            this.imageOnlyCheckBox = new System.Windows.Forms.CheckBox();
            this.externalCoordConvrCheckBox = new System.Windows.Forms.CheckBox();
            this.checkUpdatesCheckBox = new System.Windows.Forms.CheckBox();
            this.unitsLabel = new System.Windows.Forms.Label();
            this.unitsComboBox = new System.Windows.Forms.ComboBox();
            this.labelWeightLabel = new System.Windows.Forms.Label();
            this.labelWeightComboBox = new System.Windows.Forms.ComboBox();
            this.extractTypeLabel = new System.Windows.Forms.Label();
            this.extractTypeComboBox = new System.Windows.Forms.ComboBox();
            this.extractFileNameLabel = new System.Windows.Forms.Label();
            this.extractFileNameTextBox = new System.Windows.Forms.TextBox();
            this.removeExtractedCompassCheckBox = new System.Windows.Forms.CheckBox();
            this.removeExtractedOverlaysCheckBox = new System.Windows.Forms.CheckBox();
            this.removeExtractedShotDateCheckBox = new System.Windows.Forms.CheckBox();
            this.displayCountourLinesCheckBox = new System.Windows.Forms.CheckBox();
            this.majorDistanceLabel = new System.Windows.Forms.Label();
            this.majorDistanceTextBox = new System.Windows.Forms.TextBox();
            this.minorDistanceLabel = new System.Windows.Forms.Label();
            this.minorDistanceTextBox = new System.Windows.Forms.TextBox();
            this.majorColorLabel = new System.Windows.Forms.Label();
            this.majorColorTextBox = new System.Windows.Forms.TextBox();
            this.minorColorLabel = new System.Windows.Forms.Label();
            this.minorColorTextBox = new System.Windows.Forms.TextBox();
            this.licensePathLabel = new System.Windows.Forms.Label();
            this.licensePathTextBox = new System.Windows.Forms.TextBox();
            this.checkForUpdatesButton = new System.Windows.Forms.Button();
            this.checkForUpdatesLabel = new System.Windows.Forms.Label();
            this.logLabel = new System.Windows.Forms.Label();
            this.logTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // displayCompassCheckBox
            // 
            this.displayCompassCheckBox.Location = new System.Drawing.Point(12, 12);
            this.displayCompassCheckBox.Name = "displayCompassCheckBox";
            this.displayCompassCheckBox.Size = new System.Drawing.Size(300, 22);
            this.displayCompassCheckBox.TabIndex = 0;
            this.displayCompassCheckBox.Text = "Display compass";
            this.displayCompassCheckBox.UseVisualStyleBackColor = true;
            // 
            // displayFootprintCheckBox
            // 
            this.displayFootprintCheckBox.Location = new System.Drawing.Point(12, 36);
            this.displayFootprintCheckBox.Name = "displayFootprintCheckBox";
            this.displayFootprintCheckBox.Size = new System.Drawing.Size(300, 22);
            this.displayFootprintCheckBox.TabIndex = 1;
            this.displayFootprintCheckBox.Text = "Display image footprint";
            this.displayFootprintCheckBox.UseVisualStyleBackColor = true;
            // 
            // displayLocationCheckBox
            // 
            this.displayLocationCheckBox.Location = new System.Drawing.Point(12, 60);
            this.displayLocationCheckBox.Name = "displayLocationCheckBox";
            this.displayLocationCheckBox.Size = new System.Drawing.Size(300, 22);
            this.displayLocationCheckBox.TabIndex = 2;
            this.displayLocationCheckBox.Text = "Display location";
            this.displayLocationCheckBox.UseVisualStyleBackColor = true;
            // 
            // displayViewRegionCheckBox
            // 
            this.displayViewRegionCheckBox.Location = new System.Drawing.Point(12, 84);
            this.displayViewRegionCheckBox.Name = "displayViewRegionCheckBox";
            this.displayViewRegionCheckBox.Size = new System.Drawing.Size(300, 22);
            this.displayViewRegionCheckBox.TabIndex = 3;
            this.displayViewRegionCheckBox.Text = "Display view region";
            this.displayViewRegionCheckBox.UseVisualStyleBackColor = true;
            // 
            // zoomToPolygonCheckBox
            // 
            this.zoomToPolygonCheckBox.Location = new System.Drawing.Point(12, 108);
            this.zoomToPolygonCheckBox.Name = "zoomToPolygonCheckBox";
            this.zoomToPolygonCheckBox.Size = new System.Drawing.Size(300, 22);
            this.zoomToPolygonCheckBox.TabIndex = 4;
            this.zoomToPolygonCheckBox.Text = "Zoom map to image footprint";
            this.zoomToPolygonCheckBox.UseVisualStyleBackColor = true;
            // 
            // rotateMapCheckBox
            // 
            this.rotateMapCheckBox.Location = new System.Drawing.Point(12, 132);
            this.rotateMapCheckBox.Name = "rotateMapCheckBox";
            this.rotateMapCheckBox.Size = new System.Drawing.Size(300, 22);
            this.rotateMapCheckBox.TabIndex = 5;
            this.rotateMapCheckBox.Text = "Rotate map to image direction";
            this.rotateMapCheckBox.UseVisualStyleBackColor = true;
            // 
            // syncMapToImageCheckBox
            // 
            this.syncMapToImageCheckBox.Location = new System.Drawing.Point(12, 156);
            this.syncMapToImageCheckBox.Name = "syncMapToImageCheckBox";
            this.syncMapToImageCheckBox.Size = new System.Drawing.Size(300, 22);
            this.syncMapToImageCheckBox.TabIndex = 6;
            this.syncMapToImageCheckBox.Text = "Sync map to image";
            this.syncMapToImageCheckBox.UseVisualStyleBackColor = true;
            // 
            // syncImageToMapCheckBox
            // 
            this.syncImageToMapCheckBox.Location = new System.Drawing.Point(12, 180);
            this.syncImageToMapCheckBox.Name = "syncImageToMapCheckBox";
            this.syncImageToMapCheckBox.Size = new System.Drawing.Size(300, 22);
            this.syncImageToMapCheckBox.TabIndex = 7;
            this.syncImageToMapCheckBox.Text = "Sync image to map";
            this.syncImageToMapCheckBox.UseVisualStyleBackColor = true;
            // 
            // overlaySelectedCheckBox
            // 
            this.overlaySelectedCheckBox.Location = new System.Drawing.Point(12, 204);
            this.overlaySelectedCheckBox.Name = "overlaySelectedCheckBox";
            this.overlaySelectedCheckBox.Size = new System.Drawing.Size(300, 22);
            this.overlaySelectedCheckBox.TabIndex = 8;
            this.overlaySelectedCheckBox.Text = "Overlay selected elements";
            this.overlaySelectedCheckBox.UseVisualStyleBackColor = true;
            // 
            // overlayAllCheckBox
            // 
            this.overlayAllCheckBox.Location = new System.Drawing.Point(12, 228);
            this.overlayAllCheckBox.Name = "overlayAllCheckBox";
            this.overlayAllCheckBox.Size = new System.Drawing.Size(300, 22);
            this.overlayAllCheckBox.TabIndex = 9;
            this.overlayAllCheckBox.Text = "Overlay all elements";
            this.overlayAllCheckBox.UseVisualStyleBackColor = true;
            // 
            // overlayNoneCheckBox
            // 
            this.overlayNoneCheckBox.Location = new System.Drawing.Point(12, 252);
            this.overlayNoneCheckBox.Name = "overlayNoneCheckBox";
            this.overlayNoneCheckBox.Size = new System.Drawing.Size(300, 22);
            this.overlayNoneCheckBox.TabIndex = 10;
            this.overlayNoneCheckBox.Text = "Overlay no elements";
            this.overlayNoneCheckBox.UseVisualStyleBackColor = true;
            // 
            // overlayOpacityCheckBox
            // 
            this.overlayOpacityCheckBox.Location = new System.Drawing.Point(12, 276);
            this.overlayOpacityCheckBox.Name = "overlayOpacityCheckBox";
            this.overlayOpacityCheckBox.Size = new System.Drawing.Size(300, 22);
            this.overlayOpacityCheckBox.TabIndex = 11;
            this.overlayOpacityCheckBox.Text = "Enable layer fill color";
            this.overlayOpacityCheckBox.UseVisualStyleBackColor = true;
            // 
            // imageOnlyCheckBox
            // 
            this.imageOnlyCheckBox.Location = new System.Drawing.Point(12, 300);
            this.imageOnlyCheckBox.Name = "imageOnlyCheckBox";
            this.imageOnlyCheckBox.Size = new System.Drawing.Size(300, 22);
            this.imageOnlyCheckBox.TabIndex = 12;
            this.imageOnlyCheckBox.Text = "View data layer view only";
            this.imageOnlyCheckBox.UseVisualStyleBackColor = true;
            // 
            // externalCoordConvrCheckBox
            // 
            this.externalCoordConvrCheckBox.Location = new System.Drawing.Point(12, 324);
            this.externalCoordConvrCheckBox.Name = "externalCoordConvrCheckBox";
            this.externalCoordConvrCheckBox.Size = new System.Drawing.Size(300, 22);
            this.externalCoordConvrCheckBox.TabIndex = 13;
            this.externalCoordConvrCheckBox.Text = "External coordinate conversion";
            this.externalCoordConvrCheckBox.UseVisualStyleBackColor = true;
            // 
            // checkUpdatesCheckBox
            // 
            this.checkUpdatesCheckBox.Location = new System.Drawing.Point(12, 348);
            this.checkUpdatesCheckBox.Name = "checkUpdatesCheckBox";
            this.checkUpdatesCheckBox.Size = new System.Drawing.Size(300, 22);
            this.checkUpdatesCheckBox.TabIndex = 14;
            this.checkUpdatesCheckBox.Text = "Check for updates at start-up";
            this.checkUpdatesCheckBox.UseVisualStyleBackColor = true;
            // 
            // unitsLabel
            // 
            this.unitsLabel.Location = new System.Drawing.Point(12, 389);
            this.unitsLabel.Name = "unitsLabel";
            this.unitsLabel.Size = new System.Drawing.Size(124, 18);
            this.unitsLabel.TabIndex = 15;
            this.unitsLabel.Text = "Units:";
            // 
            // unitsComboBox
            // 
            this.unitsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.unitsComboBox.FormattingEnabled = true;
            this.unitsComboBox.Items.AddRange(new object[] {
            "Meters",
            "Feet"});
            this.unitsComboBox.Location = new System.Drawing.Point(140, 386);
            this.unitsComboBox.Name = "unitsComboBox";
            this.unitsComboBox.Size = new System.Drawing.Size(172, 21);
            this.unitsComboBox.TabIndex = 16;
            // 
            // labelWeightLabel
            // 
            this.labelWeightLabel.Location = new System.Drawing.Point(12, 419);
            this.labelWeightLabel.Name = "labelWeightLabel";
            this.labelWeightLabel.Size = new System.Drawing.Size(124, 18);
            this.labelWeightLabel.TabIndex = 17;
            this.labelWeightLabel.Text = "Label overlap:";
            // 
            // labelWeightComboBox
            // 
            this.labelWeightComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.labelWeightComboBox.FormattingEnabled = true;
            this.labelWeightComboBox.Items.AddRange(new object[] {
            "Full overlap",
            "Mostly overlap",
            "Some overlap",
            "No overlap"});
            this.labelWeightComboBox.Location = new System.Drawing.Point(140, 416);
            this.labelWeightComboBox.Name = "labelWeightComboBox";
            this.labelWeightComboBox.Size = new System.Drawing.Size(172, 21);
            this.labelWeightComboBox.TabIndex = 18;
            // 
            // extractTypeLabel
            // 
            this.extractTypeLabel.Location = new System.Drawing.Point(330, 15);
            this.extractTypeLabel.Name = "extractTypeLabel";
            this.extractTypeLabel.Size = new System.Drawing.Size(130, 18);
            this.extractTypeLabel.TabIndex = 19;
            this.extractTypeLabel.Text = "Extract file type:";
            // 
            // extractTypeComboBox
            // 
            this.extractTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.extractTypeComboBox.FormattingEnabled = true;
            this.extractTypeComboBox.Items.AddRange(new object[] {
            "jpg",
            "bmp",
            "tif",
            "j2k"});
            this.extractTypeComboBox.Location = new System.Drawing.Point(465, 12);
            this.extractTypeComboBox.Name = "extractTypeComboBox";
            this.extractTypeComboBox.Size = new System.Drawing.Size(183, 21);
            this.extractTypeComboBox.TabIndex = 20;
            // 
            // extractFileNameLabel
            // 
            this.extractFileNameLabel.Location = new System.Drawing.Point(330, 45);
            this.extractFileNameLabel.Name = "extractFileNameLabel";
            this.extractFileNameLabel.Size = new System.Drawing.Size(130, 18);
            this.extractFileNameLabel.TabIndex = 21;
            this.extractFileNameLabel.Text = "Extract file name:";
            // 
            // extractFileNameTextBox
            // 
            this.extractFileNameTextBox.Location = new System.Drawing.Point(465, 42);
            this.extractFileNameTextBox.Name = "extractFileNameTextBox";
            this.extractFileNameTextBox.Size = new System.Drawing.Size(183, 20);
            this.extractFileNameTextBox.TabIndex = 22;
            // 
            // removeExtractedCompassCheckBox
            // 
            this.removeExtractedCompassCheckBox.Location = new System.Drawing.Point(330, 72);
            this.removeExtractedCompassCheckBox.Name = "removeExtractedCompassCheckBox";
            this.removeExtractedCompassCheckBox.Size = new System.Drawing.Size(318, 22);
            this.removeExtractedCompassCheckBox.TabIndex = 23;
            this.removeExtractedCompassCheckBox.Text = "Remove compass from extracted images";
            this.removeExtractedCompassCheckBox.UseVisualStyleBackColor = true;
            // 
            // removeExtractedOverlaysCheckBox
            // 
            this.removeExtractedOverlaysCheckBox.Location = new System.Drawing.Point(330, 96);
            this.removeExtractedOverlaysCheckBox.Name = "removeExtractedOverlaysCheckBox";
            this.removeExtractedOverlaysCheckBox.Size = new System.Drawing.Size(318, 22);
            this.removeExtractedOverlaysCheckBox.TabIndex = 24;
            this.removeExtractedOverlaysCheckBox.Text = "Remove overlays from extracted images";
            this.removeExtractedOverlaysCheckBox.UseVisualStyleBackColor = true;
            // 
            // removeExtractedShotDateCheckBox
            // 
            this.removeExtractedShotDateCheckBox.Location = new System.Drawing.Point(330, 120);
            this.removeExtractedShotDateCheckBox.Name = "removeExtractedShotDateCheckBox";
            this.removeExtractedShotDateCheckBox.Size = new System.Drawing.Size(318, 22);
            this.removeExtractedShotDateCheckBox.TabIndex = 25;
            this.removeExtractedShotDateCheckBox.Text = "Remove shot date from extracted images";
            this.removeExtractedShotDateCheckBox.UseVisualStyleBackColor = true;
            // 
            // displayCountourLinesCheckBox
            // 
            this.displayCountourLinesCheckBox.Location = new System.Drawing.Point(330, 156);
            this.displayCountourLinesCheckBox.Name = "displayCountourLinesCheckBox";
            this.displayCountourLinesCheckBox.Size = new System.Drawing.Size(318, 22);
            this.displayCountourLinesCheckBox.TabIndex = 26;
            this.displayCountourLinesCheckBox.Text = "Display contour lines";
            this.displayCountourLinesCheckBox.UseVisualStyleBackColor = true;
            // 
            // majorDistanceLabel
            // 
            this.majorDistanceLabel.Location = new System.Drawing.Point(330, 187);
            this.majorDistanceLabel.Name = "majorDistanceLabel";
            this.majorDistanceLabel.Size = new System.Drawing.Size(130, 18);
            this.majorDistanceLabel.TabIndex = 27;
            this.majorDistanceLabel.Text = "Major distance:";
            // 
            // majorDistanceTextBox
            // 
            this.majorDistanceTextBox.Location = new System.Drawing.Point(465, 184);
            this.majorDistanceTextBox.Name = "majorDistanceTextBox";
            this.majorDistanceTextBox.Size = new System.Drawing.Size(183, 20);
            this.majorDistanceTextBox.TabIndex = 28;
            // 
            // minorDistanceLabel
            // 
            this.minorDistanceLabel.Location = new System.Drawing.Point(330, 215);
            this.minorDistanceLabel.Name = "minorDistanceLabel";
            this.minorDistanceLabel.Size = new System.Drawing.Size(130, 18);
            this.minorDistanceLabel.TabIndex = 29;
            this.minorDistanceLabel.Text = "Minor distance:";
            // 
            // minorDistanceTextBox
            // 
            this.minorDistanceTextBox.Location = new System.Drawing.Point(465, 212);
            this.minorDistanceTextBox.Name = "minorDistanceTextBox";
            this.minorDistanceTextBox.Size = new System.Drawing.Size(183, 20);
            this.minorDistanceTextBox.TabIndex = 30;
            // 
            // majorColorLabel
            // 
            this.majorColorLabel.Location = new System.Drawing.Point(330, 243);
            this.majorColorLabel.Name = "majorColorLabel";
            this.majorColorLabel.Size = new System.Drawing.Size(130, 18);
            this.majorColorLabel.TabIndex = 31;
            this.majorColorLabel.Text = "Major color:";
            // 
            // majorColorTextBox
            // 
            this.majorColorTextBox.Location = new System.Drawing.Point(465, 240);
            this.majorColorTextBox.Name = "majorColorTextBox";
            this.majorColorTextBox.Size = new System.Drawing.Size(183, 20);
            this.majorColorTextBox.TabIndex = 32;
            // 
            // minorColorLabel
            // 
            this.minorColorLabel.Location = new System.Drawing.Point(330, 271);
            this.minorColorLabel.Name = "minorColorLabel";
            this.minorColorLabel.Size = new System.Drawing.Size(130, 18);
            this.minorColorLabel.TabIndex = 33;
            this.minorColorLabel.Text = "Minor color:";
            // 
            // minorColorTextBox
            // 
            this.minorColorTextBox.Location = new System.Drawing.Point(465, 268);
            this.minorColorTextBox.Name = "minorColorTextBox";
            this.minorColorTextBox.Size = new System.Drawing.Size(183, 20);
            this.minorColorTextBox.TabIndex = 34;
            // 
            // licensePathLabel
            // 
            this.licensePathLabel.Location = new System.Drawing.Point(330, 304);
            this.licensePathLabel.Name = "licensePathLabel";
            this.licensePathLabel.Size = new System.Drawing.Size(130, 18);
            this.licensePathLabel.TabIndex = 35;
            this.licensePathLabel.Text = "License file:";
            // 
            // licensePathTextBox
            // 
            this.licensePathTextBox.Location = new System.Drawing.Point(330, 324);
            this.licensePathTextBox.Name = "licensePathTextBox";
            this.licensePathTextBox.Size = new System.Drawing.Size(318, 20);
            this.licensePathTextBox.TabIndex = 36;
            // 
            // checkForUpdatesButton
            // 
            this.checkForUpdatesButton.Location = new System.Drawing.Point(330, 360);
            this.checkForUpdatesButton.Name = "checkForUpdatesButton";
            this.checkForUpdatesButton.Size = new System.Drawing.Size(140, 26);
            this.checkForUpdatesButton.TabIndex = 37;
            this.checkForUpdatesButton.Text = "Check for updates";
            this.checkForUpdatesButton.UseVisualStyleBackColor = true;
            this.checkForUpdatesButton.Click += new System.EventHandler(this.checkForUpdatesButton_Click);
            // 
            // checkForUpdatesLabel
            // 
            this.checkForUpdatesLabel.Location = new System.Drawing.Point(330, 392);
            this.checkForUpdatesLabel.Name = "checkForUpdatesLabel";
            this.checkForUpdatesLabel.Size = new System.Drawing.Size(318, 44);
            this.checkForUpdatesLabel.TabIndex = 38;
            // 
            // logLabel
            // 
            this.logLabel.Location = new System.Drawing.Point(12, 442);
            this.logLabel.Name = "logLabel";
            this.logLabel.Size = new System.Drawing.Size(100, 18);
            this.logLabel.TabIndex = 39;
            this.logLabel.Text = "Log:";
            // 
            // logTextBox
            // 
            this.logTextBox.Location = new System.Drawing.Point(12, 462);
            this.logTextBox.Multiline = true;
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.ReadOnly = true;
            this.logTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.logTextBox.Size = new System.Drawing.Size(636, 110);
            this.logTextBox.TabIndex = 40;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(492, 584);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.okButton.TabIndex = 41;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(573, 584);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 26);
            this.cancelButton.TabIndex = 42;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(660, 622);
            this.Controls.Add(this.displayCompassCheckBox);
            this.Controls.Add(this.displayFootprintCheckBox);
            this.Controls.Add(this.displayLocationCheckBox);
            this.Controls.Add(this.displayViewRegionCheckBox);
            this.Controls.Add(this.zoomToPolygonCheckBox);
            this.Controls.Add(this.rotateMapCheckBox);
            this.Controls.Add(this.syncMapToImageCheckBox);
            this.Controls.Add(this.syncImageToMapCheckBox);
            this.Controls.Add(this.overlaySelectedCheckBox);
            this.Controls.Add(this.overlayAllCheckBox);
            this.Controls.Add(this.overlayNoneCheckBox);
            this.Controls.Add(this.overlayOpacityCheckBox);
            this.Controls.Add(this.imageOnlyCheckBox);
            this.Controls.Add(this.externalCoordConvrCheckBox);
            this.Controls.Add(this.checkUpdatesCheckBox);
            this.Controls.Add(this.unitsLabel);
            this.Controls.Add(this.unitsComboBox);
            this.Controls.Add(this.labelWeightLabel);
            this.Controls.Add(this.labelWeightComboBox);
            this.Controls.Add(this.extractTypeLabel);
            this.Controls.Add(this.extractTypeComboBox);
            this.Controls.Add(this.extractFileNameLabel);
            this.Controls.Add(this.extractFileNameTextBox);
            this.Controls.Add(this.removeExtractedCompassCheckBox);
            this.Controls.Add(this.removeExtractedOverlaysCheckBox);
            this.Controls.Add(this.removeExtractedShotDateCheckBox);
            this.Controls.Add(this.displayCountourLinesCheckBox);
            this.Controls.Add(this.majorDistanceLabel);
            this.Controls.Add(this.majorDistanceTextBox);
            this.Controls.Add(this.minorDistanceLabel);
            this.Controls.Add(this.minorDistanceTextBox);
            this.Controls.Add(this.majorColorLabel);
            this.Controls.Add(this.majorColorTextBox);
            this.Controls.Add(this.minorColorLabel);
            this.Controls.Add(this.minorColorTextBox);
            this.Controls.Add(this.licensePathLabel);
            this.Controls.Add(this.licensePathTextBox);
            this.Controls.Add(this.checkForUpdatesButton);
            this.Controls.Add(this.checkForUpdatesLabel);
            this.Controls.Add(this.logLabel);
            this.Controls.Add(this.logTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Jallenex Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
