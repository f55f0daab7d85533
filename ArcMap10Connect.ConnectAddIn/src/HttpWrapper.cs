/*
 * Sends a GET for the given URL through EasyHttp with empty remaining arguments and returns the
 * string that Send produces.
 */
using ArcMap10Connect.HttpUtils;

namespace ArcMap10Connect.ConnectAddIn
{
#pragma warning disable 0618
    public class HttpWrapper : IHttpWrapper
#pragma warning restore 0618
    {
        public string Get(string url) { return EasyHttp.Send(url, "", EasyHttp.HTTPMethod.GET, ""); }
    }
}
