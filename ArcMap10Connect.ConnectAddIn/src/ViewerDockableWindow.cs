/*
 * Hosts the image viewer inside an ArcMap dockable window: a user control lays out a web browser
 * above a two-panel status bar, and its constructor wraps that browser in a PictViewer. The nested
 * AddinImpl is the ArcMap-facing dockable window; it builds the control when ArcMap asks for the
 * child window handle and exposes the viewer and status panels through IImageViewerWindow. Every
 * AddinImpl member besides Dispose dereferences _windowUI, so they require OnCreateChild to have
 * succeeded first.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Framework;
using NLog;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// Designer class of the dockable window add-in. It contains user interfaces that
    /// make up the dockable window.
    /// </summary>
    public class ViewerDockableWindow : UserControl
    {
        #region Class Members

        /// <summary>
        /// Built once in the constructor and handed out by AddinImpl.ImageViewer.
        /// </summary>
        private PictViewer _pictViewer;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        internal System.Windows.Forms.WebBrowser POLWebBrowser;
        /// <summary>
        /// Panel 0 is StatusBarPanel, sized to its text on the left; panel 1 is StatusBarFileName,
        /// right-aligned and filling the remaining width.
        /// </summary>
        internal System.Windows.Forms.StatusBar StatusBar;
        internal System.Windows.Forms.StatusBarPanel StatusBarPanel;
        internal System.Windows.Forms.StatusBarPanel StatusBarFileName;

        #endregion

        #region Constructors

        public ViewerDockableWindow()
        {
            InitializeComponent();
            // Must come after InitializeComponent, which is what creates POLWebBrowser.
            _pictViewer = new PictViewer(POLWebBrowser);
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.POLWebBrowser = new System.Windows.Forms.WebBrowser();
            this.StatusBar = new System.Windows.Forms.StatusBar();
            this.StatusBarPanel = new System.Windows.Forms.StatusBarPanel();
            this.StatusBarFileName = new System.Windows.Forms.StatusBarPanel();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBarFileName)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.StatusBar, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.POLWebBrowser, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(600, 600);
            this.tableLayoutPanel1.TabIndex = 37;
            // 
            // POLWebBrowser
            // 
            this.POLWebBrowser.AllowWebBrowserDrop = false;
            this.POLWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.POLWebBrowser.Location = new System.Drawing.Point(0, 0);
            this.POLWebBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.POLWebBrowser.Name = "POLWebBrowser";
            this.POLWebBrowser.ScrollBarsEnabled = false;
            this.POLWebBrowser.Size = new System.Drawing.Size(600, 576);
            this.POLWebBrowser.TabIndex = 37;
            this.POLWebBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.POLWebBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // StatusBar
            // 
            this.StatusBar.Location = new System.Drawing.Point(0, 576);
            this.StatusBar.Margin = new System.Windows.Forms.Padding(0);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.StatusBarPanel,
            this.StatusBarFileName});
            this.StatusBar.ShowPanels = true;
            this.StatusBar.Size = new System.Drawing.Size(600, 24);
            this.StatusBar.SizingGrip = false;
            this.StatusBar.TabIndex = 38;
            this.StatusBar.Text = "Status:";
            // 
            // StatusBarPanel
            // 
            this.StatusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.StatusBarPanel.Name = "StatusBarPanel";
            this.StatusBarPanel.Width = 10;
            // 
            // StatusBarFileName
            // 
            this.StatusBarFileName.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.StatusBarFileName.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.StatusBarFileName.Name = "StatusBarFileName";
            this.StatusBarFileName.Width = 590;
            // 
            // ViewerDockableWindow
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ViewerDockableWindow";
            this.Size = new System.Drawing.Size(600, 600);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.StatusBarPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StatusBarFileName)).EndInit();
            this.ResumeLayout(false);
        }
       
		#endregion

        /// <summary>
        /// Add-in class for the dockable window.
        /// </summary>
        public class AddinImpl : ESRI.ArcGIS.Desktop.AddIns.DockableWindow, IImageViewerWindow
        {
            private ViewerDockableWindow _windowUI;

            protected override IntPtr OnCreateChild()
            {
                try
                {
                    // Reading Handle forces the control's window to be created so ArcMap can host
                    // it.
                    _windowUI = new ViewerDockableWindow();
                    return _windowUI.Handle;
                }
                catch (Exception e)
                {
                    // On failure the extension handles the exception and ArcMap receives
                    // IntPtr.Zero; if the constructor threw, _windowUI stays null.
                    IJallenexExtension pe = JallenexExtension.GetExtension();
                    pe.ProcessUnhandledException(e);
                }
                return IntPtr.Zero;
            }

            protected override void Dispose(bool disposing)
            {
                // Guards the case where OnCreateChild never ran or failed before assigning
                // _windowUI.
                if (_windowUI != null)
                    _windowUI.Dispose(disposing);

                base.Dispose(disposing);
            }

            public void SetLeftStatusMessage(string message)
            {
                _windowUI.StatusBar.Panels[0].Text = message;
            }

            public void SetRightStatusMessage(string message)
            {
                _windowUI.StatusBar.Panels[1].Text = message;
            }

            public IPictViewer ImageViewer 
            {
                get { return _windowUI._pictViewer; }
            }
        }
    }    
}
