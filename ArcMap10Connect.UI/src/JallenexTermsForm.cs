using System;
using System.Windows.Forms;

namespace ArcMap10Connect.UI
{
    /// <summary>
    /// Shows the licence terms from an RTF file and asks the user to accept or decline them.
    /// Accept gives DialogResult.Yes, Decline gives DialogResult.No and closing the window gives
    /// DialogResult.Cancel.
    /// </summary>
    public class JallenexTermsForm : Form, IJallenexTermsForm
    {
        #region Class Members

        private string _termsAndConditionsFile;

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.RichTextBox termsRichTextBox;
        private System.Windows.Forms.Panel buttonPanel;
        internal System.Windows.Forms.Button acceptButton;
        internal System.Windows.Forms.Button declineButton;

        #endregion

        #region Constructors

        public JallenexTermsForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the RTF file to display; setting it loads the file into the form.
        /// </summary>
        public string TermsAndConditionsFile
        {
            get { return _termsAndConditionsFile; }
            set
            {
                _termsAndConditionsFile = value;
                LoadTermsFile();
            }
        }

        #endregion

        #region Methods

        void IJallenexTermsForm.ShowDialog()
        {
            // Mono keeps the result of an earlier showing, and closing the window only replaces a
            // None result, so an earlier Accept would still read as Yes.
            DialogResult = DialogResult.None;
            ShowDialog();
        }

        private void LoadTermsFile()
        {
            termsRichTextBox.LoadFile(_termsAndConditionsFile);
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
            this.termsRichTextBox = new System.Windows.Forms.RichTextBox();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.acceptButton = new System.Windows.Forms.Button();
            this.declineButton = new System.Windows.Forms.Button();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // termsRichTextBox
            // 
            this.termsRichTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.termsRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.termsRichTextBox.Location = new System.Drawing.Point(0, 0);
            this.termsRichTextBox.Name = "termsRichTextBox";
            this.termsRichTextBox.ReadOnly = true;
            this.termsRichTextBox.Size = new System.Drawing.Size(584, 412);
            this.termsRichTextBox.TabIndex = 0;
            this.termsRichTextBox.Text = "";
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.acceptButton);
            this.buttonPanel.Controls.Add(this.declineButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 412);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(584, 50);
            this.buttonPanel.TabIndex = 1;
            // 
            // acceptButton
            // 
            this.acceptButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.acceptButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.acceptButton.Location = new System.Drawing.Point(396, 12);
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.Size = new System.Drawing.Size(85, 26);
            this.acceptButton.TabIndex = 0;
            this.acceptButton.Text = "Accept";
            this.acceptButton.UseVisualStyleBackColor = true;
            // 
            // declineButton
            // 
            this.declineButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.declineButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.declineButton.Location = new System.Drawing.Point(487, 12);
            this.declineButton.Name = "declineButton";
            this.declineButton.Size = new System.Drawing.Size(85, 26);
            this.declineButton.TabIndex = 1;
            this.declineButton.Text = "Decline";
            this.declineButton.UseVisualStyleBackColor = true;
            // 
            // JallenexTermsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.declineButton;
            this.ClientSize = new System.Drawing.Size(584, 462);
            this.Controls.Add(this.termsRichTextBox);
            this.Controls.Add(this.buttonPanel);
            this.MinimizeBox = false;
            this.Name = "JallenexTermsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Jallenex Software License Terms";
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
