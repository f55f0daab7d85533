using ESRI.ArcGIS.Geometry;

namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that sets up the capabilities to communicate between the 
    /// active ArcMap control and the image viewer.
    /// </summary>
    public interface IMapSynchronizer
    {
        /// <summary>
        /// Sets the image to match the current ArcMap map.
        /// </summary>
        /// <param name="mapEnvelope">ArcMap map's current extent.</param>
        void SyncImageToMap(IEnvelope mapEnvelope);

        /// <summary>
        /// Sets the ArcMap map to match the current image center point.
        /// </summary>
        /// <param name="imageCenterPoint">Image center in ArcMap map coordinates.</param>
        void SyncMapToImage(IPoint imageCenterPoint); 
    }
}
