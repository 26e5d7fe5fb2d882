using System;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace MELREVIO.Server.Common.Utils
{
    /// <summary>JSON requests to the configured SMS, sign-up and in-room navigation addresses.</summary>
    public class HttpRequestByJson
    {
        /// <summary>Posts the verification message (serialized to JSON); the reply body.</summary>
        public string WebRequestPostJsonVevify(string uri, object data, int timeout)
        {
            return Send("POST", uri, new JavaScriptSerializer().Serialize(data), timeout);
        }

        /// <summary>Posts the user's sign-up data (JSON text); the reply body.</summary>
        public string WebRequestPostJsonSaveUser(string uri, string json, int timeout)
        {
            return Send("POST", uri, json, timeout);
        }

        public string WebRequestPostJsonSms(string url, string json, int timeout)
        {
            return Send("POST", url, json, timeout);
        }

        public string WebRequestPutSms(string url, string json, int timeout)
        {
            return Send("PUT", url, json, timeout);
        }

        /// <summary>GETs <paramref name="url"/> followed by the id.</summary>
        public string WebRequestGetSms(string url, string id, int timeout)
        {
            return Send("GET", url + id, null, timeout);
        }

        /// <summary>DELETEs <paramref name="url"/> followed by the id.</summary>
        public string WebRequestDeleteSms(string url, string id, int timeout)
        {
            return Send("DELETE", url + id, null, timeout);
        }

        /// <summary>Tells the navigation system of a check-in or check-out: GET url+method?roomno=..&amp;cardno=..; timeout in seconds.</summary>
        public string WebRequestGetJsonNavigationSystemByOu(string url, string roomno, string cardno, string method, int timeout)
        {
            string address = url + method + "?roomno=" + Uri.EscapeDataString(roomno ?? string.Empty) + "&cardno=" + Uri.EscapeDataString(cardno ?? string.Empty);
            return Send("GET", address, null, timeout * 1000);
        }

        private static string Send(string method, string url, string json, int timeout)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            request.Timeout = timeout;
            request.ContentType = "application/json; charset=utf-8";
            if (json != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(json);
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
