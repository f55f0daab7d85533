namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// An interface that defines methods for the image viewer to call in order
    /// to execute ArcMap functionality.
    /// </summary>
    public interface IScriptHandler
    {
        /// <summary>
        /// A php viewer event method that notifies ArcMap that the location has been updated.
        /// </summary>
        /// <param name="x">ArcMap x coordinate.</param>
        /// <param name="y">ArcMap y coordinate.</param>
        void ImageNavLocationEvent(string x, string y);

        /// <summary>        
        /// A php viewer event method that notifies ArcMap that the map needs to be rotated.
        /// </summary>
        void ImageNavRotateMap();

        /// <summary>
        /// A php viewer event method that notifies ArcMap that the Image's field of view
        /// has been updated and that ArcMap needs to synchronize its map to show the same field of view.
        /// </summary>
        void ImageNavViewUpdated();

        /// <summary>
        /// A php viewer event method that notifies ArcMap that it needs to mark its map as to the current 
        /// image field of view.
        /// </summary>
        void ImageNavMarkViewPolygon();

        /// <summary>
        /// A php viewer event method that notifies ArcMap that an image has been successfully loaded.
        /// </summary>
        void ImageNavImageLoadedEvent();

        /// <summary>
        /// A php viewer event method that notifies ArcMap that the returned url is the location of the
        /// active image.
        /// </summary>
        /// <param name="msg">An numerical value used to parse the correct message to display.</param>
        /// <param name="ImgName">The active image's name.</param>
        void InfoEvent(string msg, string ImgName);

        /// <summary>
        /// A php viewer event method that notifies ArcMap that an image has finished extraction.
        /// </summary>
        /// <param name="ImgUrl">The url to the image extracted.</param>
        /// <param name="ImgName">The name of the image extracted.</param>
        void ExtraxtedImageNameEvent(string ImgUrl, string ImgName);

        /// <summary>
        /// A php viewer event method that notifies ArcMap to setup the extraction url.
        /// </summary>
        /// <returns>The tile server array found in the image viewer to enable scripting populating</returns>
        string GetTileServersArr();

        /// <summary>
        /// A php viewer event method that notifies ArcMap to enable/disable the 'Add Image' button.
        /// </summary>
        /// <param name="enableAddImage"></param>
        void EnableAddImageButton(string enableAddImage);

        /// <summary>
        /// A php viewer event method that notifies ArcMap that the login form has initialized.
        /// </summary>
        void LoginPageInit();

        /// <summary>
        /// A php viewer event method that notifies ArcMap that the login form has been submitted.
        /// </summary>
        /// <param name="user">The user name.</param>
        /// <param name="pass">The user's password.</param>
        /// <param name="rememberUser">True to remember, False to not remember.</param>
        void LoginPageSubmit(string user, string pass, string rememberUser);

        /// <summary>
        /// Like the other members of this interface, this is called by the image viewer page, which
        /// finds it by name. Renaming it or changing its signature breaks that call without any
        /// compile error. IPictViewer pairs it with HaveViewPolygonEvent.
        /// </summary>
        void HaveViewPolygon();

        /// <summary>
        /// Counterpart of HaveViewPolygon for the shot polygon. IPictViewer declares
        /// HaveShotPolygonEvent, GetShotPolygon and GetMyShotPolygon alongside it.
        /// </summary>
        void HaveShotPolygon();
    }
}
