namespace ArcMap10Connect.ConnectAddIn
{
    /// <summary>
    /// A collection of methods that help perform the GET verb for an http
    /// request.
    /// </summary>
    public interface IHttpWrapper
    {
        /// <summary>
        /// Performs a GET call on the specified url.
        /// </summary>
        /// <param name="url">A url string.</param>
        /// <returns>Contents returned from the url.</returns>
        string Get(string url);
    }
}
