using ESRI.ArcGIS.Desktop.AddIns;

namespace ArcMap10Connect.ConnectAddIn.Internal
{
    /// <summary>
    /// The add-in's entry point: ArcMap creates it first and hands it its hook, the application.
    /// </summary>
    public sealed class AddInStartupObject : AddInEntryPoint
    {
        private static AddInStartupObject _sAddInHostManager;

        protected override bool Initialize(object hook)
        {
            // Only the first instance keeps the hook.
            bool createSingleton = _sAddInHostManager == null;
            if (createSingleton)
                _sAddInHostManager = this;
            return createSingleton;
        }

        public static T GetHook<T>() where T : class
        {
            return _sAddInHostManager != null ? _sAddInHostManager.Hook as T : null;
        }
    }
}
