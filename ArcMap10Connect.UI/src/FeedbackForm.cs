/*
 * A fixed-size dialog that shows an introductory line and the support e-mail address and phone
 * number, read from the add-in's resources when the form is built. Its one button serves as both
 * Accept and Cancel button and closes the form.
 */
using System;
using System.Windows.Forms;
using ArcMap10Connect.ConnectAddIn.Properties;

namespace ArcMap10Connect.UI
{
    /// <summary>
    /// Tells the user where to send feedback: the support e-mail address and phone number.
    /// </summary>
    public class FeedbackForm : Form
    {
        #region Class Members

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label introLabel;
        internal System.Windows.Forms.Label emailLabel;
        internal System.Windows.Forms.Label phoneLabel;
        internal System.Windows.Forms.Button closeButton;

        #endregion

        #region Constructors

        public FeedbackForm()
        {
            InitializeComponent();
            // This must come after InitializeComponent, which creates the labels; the contact
            // values are read from the resources each time a form is constructed.
            emailLabel.Text = string.Format("E-mail: {0}", Resources.ContactEmail);
            phoneLabel.Text = string.Format("Phone: {0}", Resources.ContactPhone);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Enter and Escape also reach this handler, because the form uses this button as both its
        /// AcceptButton and its CancelButton.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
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
            this.introLabel = new System.Windows.Forms.Label();
            this.emailLabel = new System.Windows.Forms.Label();
            this.phoneLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // introLabel
            // 
            this.introLabel.Location = new System.Drawing.Point(12, 12);
            this.introLabel.Name = "introLabel";
            this.introLabel.Size = new System.Drawing.Size(336, 36);
            this.introLabel.TabIndex = 0;
            this.introLabel.Text = "We welcome your feedback. Please contact Jallenex support:";
            // 
            // emailLabel
            // 
            this.emailLabel.Location = new System.Drawing.Point(12, 54);
            this.emailLabel.Name = "emailLabel";
            this.emailLabel.Size = new System.Drawing.Size(336, 18);
            this.emailLabel.TabIndex = 1;
            // 
            // phoneLabel
            // 
            this.phoneLabel.Location = new System.Drawing.Point(12, 78);
            this.phoneLabel.Name = "phoneLabel";
            this.phoneLabel.Size = new System.Drawing.Size(336, 18);
            this.phoneLabel.TabIndex = 2;
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(273, 108);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 26);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // FeedbackForm
            // 
            this.AcceptButton = this.closeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(360, 146);
            this.Controls.Add(this.introLabel);
            this.Controls.Add(this.emailLabel);
            this.Controls.Add(this.phoneLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FeedbackForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Feedback";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
