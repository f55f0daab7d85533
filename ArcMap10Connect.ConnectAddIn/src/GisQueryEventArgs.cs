/*
 * Event data that carries a single settable string named Poly.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    public class GisQueryEventArgs : EventArgs
    {
        public string Poly { get; set; }
    }
} 
