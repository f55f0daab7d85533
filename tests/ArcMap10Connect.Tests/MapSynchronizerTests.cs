/*
 * Checks MapSynchronizer's pan threshold and its re-entrancy guard, using a converter that treats
 * map units as pixels and returns map points unchanged as lat/long. The first image sync always
 * pans the image. Later syncs pan only when the extent centre moves more than 25 pixels along an
 * axis. While SyncInProgress is set, both sync directions return without acting, and a map sync
 * triggered from inside an image sync is ignored.
 */
using System;
using System.Collections.Generic;
using ArcMap10Connect.ConnectAddIn;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class MapSynchronizerTests
    {
        [Fact]
        public void ImagePansOnTheFirstSyncThenOnlyForMovesOfMoreThan25Pixels()
        {
            var fresh = new FreshExtension();
            var sync = new MapSynchronizer { Converter = new FakeConverter() };
            // Moves from the last centre: first, (25,0), (0,-26), (-25,25), (0,26).
            foreach (var centre in new[] { (50, 50), (75, 50), (75, 24), (50, 49), (50, 75) })
                sync.SyncImageToMap(Around(centre.Item1, centre.Item2));

            // Only the first centre and the two 26-pixel moves reach the viewer. Moves of exactly
            // 25 pixels, even on both axes at once, do not pan.
            Assert.Equal(new[] { "GoToLocation(50,50)", "GoToLocation(75,24)", "GoToLocation(50,75)" }, fresh.Viewer.Calls);
        }

        [Fact]
        public void WhileASyncIsInProgressBothSyncsDoNothing()
        {
            var fresh = new FreshExtension();
            var converter = new FakeConverter();
            var sync = new PanRecordingSynchronizer { Converter = converter, SyncInProgress = true };
            sync.SyncImageToMap(Around(50, 50));
            sync.SyncMapToImage(new PointClass());
            Assert.Empty(fresh.Viewer.Calls);
            Assert.Empty(sync.Pans);
            // No centre is recorded while the guard is set.
            Assert.Null(sync.PreviousMapCenter);

            // The image sync holds the guard while it runs, and releases it even on failure.
            sync.SyncInProgress = false;
            // Re-entering SyncMapToImage from inside the lat/long conversion must find the guard
            // set and do nothing.
            converter.OnLatLong = point => sync.SyncMapToImage(point);
            sync.SyncImageToMap(Around(50, 50));
            Assert.Equal(new[] { "GoToLocation(50,50)" }, fresh.Viewer.Calls);
            Assert.Empty(sync.Pans);
            // After a sync on a null extent, the guard reads false and the next map sync pans
            // once.
            sync.SyncImageToMap(null);
            Assert.False(sync.SyncInProgress);
            sync.SyncMapToImage(new PointClass());
            Assert.Single(sync.Pans);
        }

        /// <summary>
        /// Builds a 20-by-20 envelope centred on (x, y), so under FakeConverter its centre is
        /// exactly the pixel the synchronizer compares.
        /// </summary>
        private static IEnvelope Around(double x, double y)
        {
            var envelope = new EnvelopeClass();
            envelope.PutCoords(x - 10, y - 10, x + 10, y + 10);
            return envelope;
        }

        private class PanRecordingSynchronizer : MapSynchronizer
        {
            public readonly List<IPoint> Pans = new List<IPoint>();

            /// <summary>
            /// Collects pans instead of moving the host map, so the test can count them.
            /// </summary>
            internal override void PanMap(IPoint mapCenterPoint) => Pans.Add(mapCenterPoint);
        }

        /// <summary>Map units are pixels; the lat/long is the map point itself.</summary>
        private class FakeConverter : ISpatialConverter
        {
            /// <summary>
            /// Called with each point converted to lat/long, which lets a test act in the middle of
            /// a sync.
            /// </summary>
            public Action<IPoint> OnLatLong;

            public Coord2D<int> MapPointToPixel(IPoint mapPoint)
                => new Coord2D<int> { X = (int)Math.Round(mapPoint.X), Y = (int)Math.Round(mapPoint.Y) };

            public IPoint MapPointToLatLong(IPoint mapPoint)
            {
                OnLatLong?.Invoke(mapPoint);
                return mapPoint;
            }

            public IPoint PixelToMapPoint(int x, int y) => throw new NotSupportedException();
            public IPoint LatLongToMapPoint(double latitude, double longitude, double elevation, ILayer layer) => throw new NotSupportedException();
        }
    }
}
