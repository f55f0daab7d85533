/*
 * Event data carrying a single string value, which is set through the constructor.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    public class EnableAddImageEventArgs : EventArgs
    {
        public string EnableAddImage { get; set; }

        public EnableAddImageEventArgs(string enableAddImage) { EnableAddImage = enableAddImage; }
    }
}
