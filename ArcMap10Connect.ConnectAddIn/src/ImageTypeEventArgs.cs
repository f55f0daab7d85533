/*
 * Event data that carries a single ImageIsOrtho flag for image-type events.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    #region ImageTypeEventArgs Class

    public class ImageTypeEventArgs : EventArgs
    {
        #region ImageTypeEventArgs Properties

        public bool ImageIsOrtho { get; set; }
        
        #endregion
    }

    #endregion
}
