namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// A utility interface that allows client code to access the underlying
    /// IPictViewer interface and perform status bar operations on the 
    /// ImageViewerDockableWindow instance.
    /// </summary>
    public interface IImageViewerWindow
    {
        /// <summary>
        /// Gets the current IPictViewer interface.
        /// </summary>
        IPictViewer ImageViewer { get; }

        /// <summary>
        /// Sets the left status bar message.
        /// </summary>
        /// <param name="message">Message being displayed.</param>
        void SetLeftStatusMessage(string message);

        /// <summary>
        /// Sets the right status bar message.
        /// </summary>
        /// <param name="message">Message being displayed.</param>
        void SetRightStatusMessage(string message);
    }
}
