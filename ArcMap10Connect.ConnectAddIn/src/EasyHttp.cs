using System.IO;
using System.Net;

namespace ArcMap10Connect.HttpUtils
{
    /// <summary>
    /// A plain HTTP request that returns the response body as a string.
    /// </summary>
    public static class EasyHttp
    {
        public enum HTTPMethod
        {
            GET
        }

        /// <summary>
        /// GET is the only method, so the body and content type are not sent.
        /// </summary>
        public static string Send(string url, string body, HTTPMethod method, string contentType)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method.ToString();
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
