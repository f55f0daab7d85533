/*
 * Event data carrying an image's name and URL as two settable strings.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    public class ExportImageEventArgs : EventArgs
    {
        public string ImageName { get; set; }
        public string ImageUrl { get; set; }
    }
}
