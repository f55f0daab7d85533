using System;
using System.Diagnostics;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn;

namespace ArcMap10Connect.UI
{
    /// <summary>
    /// A message box with a second, linked line. The caller sets the text of both labels and adds
    /// the links to msglabel2; a clicked link opens its link data in the browser.
    /// </summary>
    public class CustomMessageBox : Form
    {
        #region Class Members

        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.Label msglabel1;
        public System.Windows.Forms.LinkLabel msglabel2;
        internal System.Windows.Forms.Button okButton;

        #endregion

        #region Constructors

        public CustomMessageBox()
        {
            InitializeComponent();
            // A new LinkLabel holds one link over its whole text, which would overlap the links
            // the caller adds.
            msglabel2.Links.Clear();
        }

        #endregion

        #region Methods

        private void msglabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string target = e.Link.LinkData as string;
            if (string.IsNullOrEmpty(target))
            {
                return;
            }
            e.Link.Visited = true;
            try
            {
                Process.Start(target);
            }
            catch (Exception ex)
            {
                JallenexExtension.GetExtension().ProcessUnhandledException(ex);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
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
            this.msglabel1 = new System.Windows.Forms.Label();
            this.msglabel2 = new System.Windows.Forms.LinkLabel();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // msglabel1
            // 
            this.msglabel1.Location = new System.Drawing.Point(12, 12);
            this.msglabel1.Name = "msglabel1";
            this.msglabel1.Size = new System.Drawing.Size(416, 84);
            this.msglabel1.TabIndex = 0;
            // 
            // msglabel2
            // 
            this.msglabel2.Location = new System.Drawing.Point(12, 102);
            this.msglabel2.Name = "msglabel2";
            this.msglabel2.Size = new System.Drawing.Size(416, 60);
            this.msglabel2.TabIndex = 1;
            this.msglabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.msglabel2_LinkClicked);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(353, 170);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 26);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // CustomMessageBox
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(440, 208);
            this.Controls.Add(this.msglabel1);
            this.Controls.Add(this.msglabel2);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Jallenex Connect";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
