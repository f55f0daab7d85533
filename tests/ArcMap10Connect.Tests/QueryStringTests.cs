/*
 * Checks the viewer query string built from a lat/long point: latitude from Y, longitude from X,
 * then node id, product name and app id, with the node id's space and ampersand URL-encoded.
 */
using ESRI.ArcGIS.Geometry;
using Xunit;

namespace ArcMap10Connect.Tests
{
    public class QueryStringTests
    {
        private const string Expected = "lat=43.1566&lon=-77.6125&nodeId=00-1A+2B%263C"
            + "&productname=Jallenex%c2%ae+for+ArcGIS+Desktop+-+Connect&appid=ARCMAP_VERTICAL";

        [Fact]
        public void QueryHoldsLatLonNodeProductAndAppIdInOrderUrlEncoded()
        {
            var fresh = new FreshExtension();
            fresh.Settings.NodeId = "00-1A 2B&3C";
            var latLong = new PointClass();
            latLong.PutCoords(-77.6125, 43.1566);

            Assert.Equal(Expected, fresh.Extension.GetQueryString(latLong));
        }
    }
}
