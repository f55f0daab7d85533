using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace ArcMap10Connect.ConnectAddIn
{
    public class UrlBuilder
    {
        public string Protocol { get; set; }

        public string Host { get; set; }

        public string Path { get; set; }

        private IList<string> _queryParams = new List<string>();
        public string Query
        {
            get { return string.Join("&", _queryParams.ToArray()); }
        }

        public string Url
        {
            get
            {
                string queryString = _queryParams.Count == 0 ? "" : "?" + Query;
                // A slash is always inserted after the host, so a Path starting with a slash
                // yields a double slash; with no parameters, no "?" is added.
                return string.Format("{0}://{1}/{2}{3}", Protocol, Host, Path, queryString);
            }
        }

        public UrlBuilder()
        {
            Protocol = "http";
        }

        public void AddQueryParameter(string name, string value)
        {
            _queryParams.Add(string.Format("{0}={1}", HttpUtility.UrlEncode(name), HttpUtility.UrlEncode(value)));
        }
    }
}
