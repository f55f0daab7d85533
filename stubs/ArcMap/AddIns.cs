// Stand-in for ArcMap's add-in framework (ESRI.ArcGIS.Desktop.AddIns): the base classes the
// add-in's commands, extension, dockable window and entry point derive from. The host
// (ArcMapHost.AddInLoader) creates them and calls them through the internal members.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ESRI.ArcGIS.Desktop.AddIns
{
    public static class AddIn
    {
        private static readonly Dictionary<string, object> Instances = new Dictionary<string, object>();

        /// <summary>The instance the host created under this manifest id.</summary>
        public static T FromID<T>(string id) where T : class
        {
            object instance;
            return Instances.TryGetValue(id, out instance) ? instance as T : null;
        }

        internal static void Register(string id, object instance)
        {
            Instances[id] = instance;
        }
    }

    /// <summary>Base of the add-in's startup object, which the host hands its hook to.</summary>
    public abstract class AddInEntryPoint
    {
        protected object Hook { get; private set; }

        protected virtual bool Initialize(object hook)
        {
            return true;
        }

        internal bool Start(object hook)
        {
            Hook = hook;
            return Initialize(hook);
        }
    }

    public abstract class Button
    {
        /// <summary>The manifest's message for the command being created, read by the constructor.</summary>
        [ThreadStatic] internal static string PendingMessage;

        protected Button()
        {
            Enabled = true;
            Message = PendingMessage;
        }

        public bool Enabled { get; protected set; }
        public bool Checked { get; protected set; }
        public string Message { get; protected set; }

        protected virtual void OnClick()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        internal void Click()
        {
            OnClick();
        }

        internal void Update()
        {
            OnUpdate();
        }
    }

    public abstract class Tool : Button
    {
        public Cursor Cursor { get; protected set; }

        protected virtual void OnActivate()
        {
        }

        protected virtual bool OnDeactivate()
        {
            return true;
        }

        protected virtual void OnMouseDown(MouseEventArgs arg)
        {
        }

        internal void Activate()
        {
            OnActivate();
        }

        internal bool Deactivate()
        {
            return OnDeactivate();
        }

        internal void MouseDown(MouseEventArgs arg)
        {
            OnMouseDown(arg);
        }
    }

    public abstract class Extension
    {
        protected virtual void OnStartup()
        {
        }

        protected virtual void OnShutdown()
        {
        }

        internal void Startup()
        {
            OnStartup();
        }

        internal void Shutdown()
        {
            OnShutdown();
        }
    }

    public abstract class DockableWindow : IDisposable
    {
        protected virtual IntPtr OnCreateChild()
        {
            return IntPtr.Zero;
        }

        internal IntPtr CreateChild()
        {
            return OnCreateChild();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
