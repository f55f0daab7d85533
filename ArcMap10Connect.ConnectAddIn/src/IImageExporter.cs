namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// A utility interface that provides ArcMap integration of image exports.
    /// </summary>
    public interface IImageExporter
    {
        /// <summary>
        /// Performs work in ArcMap to add a raster image to the document.
        /// </summary>
        /// <param name="imageName">Name of the image exported.</param>
        /// <param name="imageUrl">URL to retreive the image from.</param>
        void ExportImage(string imageName, string imageUrl);
    }
}
