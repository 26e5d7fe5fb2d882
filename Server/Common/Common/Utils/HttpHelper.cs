using System.IO;
using System.Net;
using System.Text;

namespace MELREVIO.Server.Common.Utils
{
    /// <summary>Plain HTTP reads of the update files.</summary>
    public static class HttpHelper
    {
        /// <summary>Whether the resource answers a HEAD request with success.</summary>
        public static bool IsWebResourceAvailable(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "HEAD";
                request.Timeout = 10000;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    return (int)response.StatusCode < 400;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>The body of a GET request as UTF-8 text.</summary>
        public static string Get(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 30000;
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
