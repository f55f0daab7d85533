/*
 * Event data holding one double-precision coordinate pair, set at construction and settable
 * afterwards.
 */
using System;

namespace ArcMap10Connect.ConnectAddIn
{
    public class LocationEventArgs : EventArgs
    {
        public Coord2D<double> Coordinates { get; set; }

        public LocationEventArgs(Coord2D<double> location)
        {
            Coordinates = location;
        }
    }
}
