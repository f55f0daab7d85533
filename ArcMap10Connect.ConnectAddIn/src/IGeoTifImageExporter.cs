/*
 * Declares the single entry point for downloading a named GeoTIFF image.
 */
namespace ArcMap10Connect.ConnectAddIn {
    public interface IGeoTifImageExporter {
        void DownloadGeoTifImage(string imageUrl, string imageName);
    }
}
