// Stand-in for ArcMap's host window: it loads an add-in from its manifest (Config.esriaddinx) the
// way ArcMap does, shows a toolbar of its commands, the map with its graphics, the dockable
// windows and the status bar, and passes clicks on the map to the active tool.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Desktop.AddIns;
using ESRI.ArcGIS.Geometry;
using Button = ESRI.ArcGIS.Desktop.AddIns.Button;

namespace ArcMapHost
{
    internal class Command
    {
        public string Caption;
        public Button Button;
    }

    /// <summary>What the host created from an add-in's manifest.</summary>
    internal class AddInLoader
    {
        private static readonly XNamespace Ns = "http://schemas.esri.com/Desktop/AddIns";

        internal readonly List<Command> Commands = new List<Command>();
        internal readonly List<Extension> Extensions = new List<Extension>();
        internal readonly List<DockableWindowPanel> DockableWindows = new List<DockableWindowPanel>();

        /// <summary>
        /// Loads the library the manifest names, hands the application to its startup object, then
        /// creates the dockable windows, the extensions (started) and the commands, each registered
        /// under its manifest id.
        /// </summary>
        internal static AddInLoader Load(ArcMapApplication application, string folder)
        {
            var loader = new AddInLoader();
            XElement addIn = XDocument.Load(Path.Combine(folder, "Config.esriaddinx")).Root.Element(Ns + "AddIn");
            Assembly library = Assembly.LoadFrom(Path.Combine(folder, (string)addIn.Attribute("library")));
            string ns = (string)addIn.Attribute("namespace");
            Func<XElement, object> create = e => Activator.CreateInstance(library.GetType(ns + "." + (string)e.Attribute("class"), true));

            Type entryPoint = library.GetTypes().First(t => typeof(AddInEntryPoint).IsAssignableFrom(t));
            ((AddInEntryPoint)Activator.CreateInstance(entryPoint)).Start(application);

            XElement arcMap = addIn.Element(Ns + "ArcMap");
            foreach (XElement e in arcMap.Descendants(Ns + "DockableWindow"))
            {
                var window = (DockableWindow)create(e);
                var panel = new DockableWindowPanel((string)e.Attribute("caption"), window.CreateChild());
                Register(e, window);
                application.DockableWindows[(string)e.Attribute("id")] = panel;
                loader.DockableWindows.Add(panel);
            }
            // Every extension is created and started at load time in this stub; in ArcMap, whether
            // an extension loads at startup depends on the autoLoad attribute in its manifest.
            foreach (XElement e in arcMap.Descendants(Ns + "Extension"))
            {
                var extension = (Extension)create(e);
                Register(e, extension);
                application.Extensions[(string)e.Attribute("id")] = extension;
                extension.Startup();
                loader.Extensions.Add(extension);
            }
            // Every command is created at load time here; in ArcMap, an add-in button whose
            // onDemand attribute is true is created only when it is first needed.
            foreach (XElement e in arcMap.Element(Ns + "Commands").Elements())
            {
                Button.PendingMessage = (string)e.Attribute("message");
                var button = (Button)create(e);
                Register(e, button);
                loader.Commands.Add(new Command { Caption = (string)e.Attribute("caption"), Button = button });
            }
            return loader;
        }

        private static void Register(XElement e, object instance)
        {
            AddIn.Register((string)e.Attribute("id"), instance);
        }
    }

    /// <summary>A panel of the host window holding a dockable window's child control.</summary>
    internal class DockableWindowPanel : Panel, ESRI.ArcGIS.Framework.IDockableWindow
    {
        public DockableWindowPanel(string caption, IntPtr child)
        {
            Text = caption;
            Visible = false;
            Control control = Control.FromHandle(child);
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }
        }

        public void Show(bool show)
        {
            Visible = show;
        }

        public bool IsVisible()
        {
            return Visible;
        }
    }

    internal class MainForm : Form
    {
        private readonly ArcMapApplication _application;
        private readonly AddInLoader _addIn;
        private readonly Panel _mapView = new DoubleBufferedPanel();
        private readonly ToolStripStatusLabel _status = new ToolStripStatusLabel();
        private readonly Dictionary<ToolStripButton, Button> _buttons = new Dictionary<ToolStripButton, Button>();
        private Tool _activeTool;

        public MainForm(ArcMapApplication application, AddInLoader addIn)
        {
            _application = application;
            _addIn = addIn;
            Text = "ArcMap";
            ClientSize = new Size(ArcMapApplication.ViewWidth + 400, ArcMapApplication.ViewHeight + 100);

            _mapView.Size = new Size(ArcMapApplication.ViewWidth, ArcMapApplication.ViewHeight);
            _mapView.Dock = DockStyle.Left;
            _mapView.BackColor = Color.White;
            _mapView.Paint += PaintMap;
            _mapView.MouseDown += (s, e) => { if (_activeTool != null) _activeTool.MouseDown(e); };
            Map.Refreshed += _mapView.Invalidate;

            foreach (DockableWindowPanel panel in addIn.DockableWindows)
            {
                panel.Dock = DockStyle.Fill;
                Controls.Add(panel);
            }
            Controls.Add(_mapView);

            var toolbar = new ToolStrip { LayoutStyle = ToolStripLayoutStyle.Flow };
            foreach (Command command in addIn.Commands)
            {
                var item = new ToolStripButton(command.Caption);
                Button button = command.Button;
                item.Click += (s, e) => OnCommandClick(button);
                _buttons[item] = button;
                toolbar.Items.Add(item);
            }
            Controls.Add(toolbar);

            var statusStrip = new StatusStrip();
            statusStrip.Items.Add(_status);
            Controls.Add(statusStrip);

            var timer = new Timer { Interval = 250 };
            timer.Tick += (s, e) => UpdateCommands();
            timer.Start();
        }

        private Map Map { get { return ((MxDocument)_application.Document).Map; } }

        private void OnCommandClick(Button button)
        {
            var tool = button as Tool;
            if (tool == null)
            {
                button.Click();
                return;
            }
            if (_activeTool != null && _activeTool != tool)
                _activeTool.Deactivate();
            _activeTool = tool;
            tool.Activate();
            _mapView.Cursor = tool.Cursor ?? Cursors.Default;
        }

        private void UpdateCommands()
        {
            foreach (KeyValuePair<ToolStripButton, Button> pair in _buttons)
            {
                pair.Value.Update();
                pair.Key.Enabled = pair.Value.Enabled;
                pair.Key.Checked = pair.Value.Checked || pair.Value == _activeTool;
            }
            _status.Text = _application.StatusBar.get_Message(0);
        }

        /// <summary>A line through each element's points; a text element's text at its point.</summary>
        private void PaintMap(object sender, PaintEventArgs e)
        {
            // Every element is drawn as red lines through its points, plus black text for text
            // elements, whatever its symbol says; ArcMap draws each element with its own symbol.
            var display = Map.ScreenDisplay.DisplayTransformation;
            foreach (IElement element in Map.Elements.ToList())
            {
                var points = new List<Point>();
                var collection = element.Geometry as IPointCollection;
                var single = element.Geometry as IPoint;
                for (int i = 0; collection != null && i < collection.PointCount; i++)
                    points.Add(ToPixel(display, collection.get_Point(i)));
                if (single != null && !single.IsEmpty)
                    points.Add(ToPixel(display, single));
                if (points.Count > 1)
                    e.Graphics.DrawLines(Pens.Red, points.ToArray());
                var text = element as TextElementClass;
                if (text != null && points.Count > 0)
                    e.Graphics.DrawString(text.Text, Font, Brushes.Black, points[0]);
            }
        }

        private static Point ToPixel(ESRI.ArcGIS.Display.IDisplayTransformation display, IPoint point)
        {
            int x, y;
            display.FromMapPoint(point, out x, out y);
            return new Point(x, y);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = ((MxDocument)_application.Document).Close();
            if (!e.Cancel)
                _addIn.Extensions.ForEach(extension => extension.Shutdown());
            base.OnFormClosing(e);
        }

        private class DoubleBufferedPanel : Panel
        {
            public DoubleBufferedPanel()
            {
                DoubleBuffered = true;
            }
        }
    }

    internal static class Program
    {
        /// <summary>Starts ArcMap with the add-in in the given folder (by default this program's own).</summary>
        [STAThread]
        private static void Main(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory;
            Application.EnableVisualStyles();
            var application = new ArcMapApplication();
            AddInLoader addIn = AddInLoader.Load(application, folder);
            Application.Run(new MainForm(application, addIn));
        }
    }
}
