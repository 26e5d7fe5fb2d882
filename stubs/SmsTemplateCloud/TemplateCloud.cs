// Stand-in for the vendor's cloud SMS template service (the "homer" web API that the server reaches
// under the appSettings key MassSmsUrl): template types and functions, the published common templates,
// each hotel's own templates, and mass SMS sending. It listens over HTTP on this machine and keeps its
// data under <app folder>/cloud/homer: the hotels' templates in mytemplates.json, each mass SMS in sent.log.
// The type, function and common-template catalogue is the embedded catalog.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace SmsTemplateCloud
{
    public static class TemplateCloud
    {
        private static readonly object sync = new object();
        private static readonly JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private static readonly string[] myTemplateFields = { "auditingStatus", "commonCode", "content", "firstType", "functionCode", "hotelCode", "id", "loginName", "secondType", "templateCode" };
        private static HttpListener listener;
        private static Dictionary<string, object> catalog;

        /// <summary>Folder holding the service's data.</summary>
        public static string Root
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud", "homer"); }
        }

        /// <summary>Starts answering at the address's scheme, host and port (the path is ignored).</summary>
        public static void Start(string address)
        {
            Uri uri = new Uri(address);
            catalog = ReadCatalog();
            listener = new HttpListener();
            listener.Prefixes.Add(uri.Scheme + "://" + uri.Host + ":" + uri.Port + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "sms-template-cloud" }.Start();
        }

        private static void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                int status = 200;
                string answer;
                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    answer = Answer(context.Request.HttpMethod, RequestPath(context.Request.RawUrl), body);
                    if (answer == null)
                    {
                        status = 404;
                        answer = "not found";
                    }
                }
                catch (Exception ex)
                {
                    status = 500;
                    answer = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>The request path with repeated slashes folded ("…//homer/…" as the server joins it).</summary>
        private static string RequestPath(string rawUrl)
        {
            string path = rawUrl.Split('?')[0];
            while (path.Contains("//"))
            {
                path = path.Replace("//", "/");
            }
            return path.TrimEnd('/');
        }

        /// <summary>The answer to one request, or null for an unknown address.</summary>
        private static string Answer(string method, string path, string body)
        {
            const string templates = "/homer/templates/";
            if (method == "POST" && path == "/homer/templates/firsttype")
            {
                return json.Serialize(Filter(List("firstTypes"), Read(body), "typeCode"));
            }
            if (method == "POST" && path == "/homer/templates/types")
            {
                return json.Serialize(Filter(List("secondTypes"), Read(body), "typeCode", "parentCode"));
            }
            if (method == "POST" && path == "/homer/templates/functions")
            {
                return json.Serialize(Filter(List("functions"), Read(body), "functionCode"));
            }
            if (method == "POST" && path == "/homer/templates/commontemplates")
            {
                return json.Serialize(Filter(List("commonTemplates"), Read(body), "id", "templateCode", "firstType", "secondType", "functionCode", "status"));
            }
            if (method == "GET" && path.StartsWith(templates + "commontemplate/"))
            {
                string id = path.Substring((templates + "commontemplate/").Length);
                var found = List("commonTemplates").FirstOrDefault(t => Text(t, "id") == id);
                return found == null ? null : json.Serialize(found);
            }
            if (method == "POST" && path == "/homer/templates/mytemplates")
            {
                lock (sync)
                {
                    return json.Serialize(Filter(MyTemplates(), Read(body), "id", "hotelCode", "firstType", "secondType", "functionCode", "auditingStatus"));
                }
            }
            if ((method == "GET" || method == "DELETE") && path.StartsWith(templates + "mytemplates/"))
            {
                string id = path.Substring((templates + "mytemplates/").Length);
                lock (sync)
                {
                    var all = MyTemplates();
                    var found = all.FirstOrDefault(t => Text(t, "id") == id);
                    if (method == "GET")
                    {
                        return found == null ? null : json.Serialize(found);
                    }
                    if (found == null)
                    {
                        return "0";
                    }
                    all.Remove(found);
                    SaveMyTemplates(all);
                    return "1";
                }
            }
            if ((method == "POST" || method == "PUT") && path == "/homer/templates/mytemplate")
            {
                return SaveMyTemplate(Read(body), method == "POST");
            }
            if (method == "POST" && path == "/homer/sms/tsls")
            {
                return SendMass(Read(body));
            }
            return null;
        }

        /// <summary>
        /// Adds a hotel's template (POST; with the id of one of its templates, that one is changed) or changes one
        /// by id (PUT): "1" when stored, "0" when the hotel, the content or (for a change) the template is missing.
        /// </summary>
        private static string SaveMyTemplate(Dictionary<string, object> request, bool mayAdd)
        {
            lock (sync)
            {
                var all = MyTemplates();
                var found = all.FirstOrDefault(t => Text(t, "id") == Text(request, "id") && Text(request, "id") != null);
                if (found == null)
                {
                    if (!mayAdd || Text(request, "hotelCode") == null || Text(request, "content") == null)
                    {
                        return "0";
                    }
                    int next = all.Select(t => int.Parse(Text(t, "id"), CultureInfo.InvariantCulture)).DefaultIfEmpty(0).Max() + 1;
                    found = myTemplateFields.ToDictionary(f => f, f => (object)null);
                    found["id"] = next.ToString(CultureInfo.InvariantCulture);
                    found["templateCode"] = "MT" + next.ToString("D6", CultureInfo.InvariantCulture);
                    all.Add(found);
                }
                foreach (string field in myTemplateFields.Where(f => f != "id" && Text(request, f) != null))
                {
                    found[field] = Text(request, field);
                }
                SaveMyTemplates(all);
                return "1";
            }
        }

        /// <summary>Sends one text to the comma-separated phones of a mass SMS: each is recorded in sent.log; "1" when sent.</summary>
        private static string SendMass(Dictionary<string, object> request)
        {
            string content = Text(request, "content");
            string[] phones = (Text(request, "phone") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (content == null || phones.Length == 0 || Text(request, "hotelCode") == null)
            {
                return "0";
            }
            var lines = new StringBuilder();
            foreach (string phone in phones)
            {
                lines.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\t')
                     .Append(Text(request, "hotelCode")).Append('\t')
                     .Append(Text(request, "task")).Append('\t')
                     .Append(phone.Trim()).Append('\t')
                     .Append(content.Replace('\r', ' ').Replace('\n', ' ').Replace('\t', ' '))
                     .Append(Environment.NewLine);
            }
            lock (sync)
            {
                Directory.CreateDirectory(Root);
                File.AppendAllText(Path.Combine(Root, "sent.log"), lines.ToString(), Encoding.UTF8);
            }
            return "1";
        }

        /// <summary>The rows whose named fields equal the request's non-empty ones and whose content holds the request's content.</summary>
        private static List<Dictionary<string, object>> Filter(IEnumerable<Dictionary<string, object>> rows, Dictionary<string, object> request, params string[] fields)
        {
            string keyword = Text(request, "content");
            return rows.Where(r => fields.All(f => Text(request, f) == null || Text(request, f) == Text(r, f))
                                   && (keyword == null || (Text(r, "content") ?? string.Empty).Contains(keyword))).ToList();
        }

        private static IEnumerable<Dictionary<string, object>> List(string name)
        {
            return ((ArrayList)catalog[name]).Cast<Dictionary<string, object>>();
        }

        private static Dictionary<string, object> ReadCatalog()
        {
            using (Stream stream = typeof(TemplateCloud).Assembly.GetManifestResourceStream("SmsTemplateCloud.catalog.json"))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                return json.Deserialize<Dictionary<string, object>>(reader.ReadToEnd());
            }
        }

        private static List<Dictionary<string, object>> MyTemplates()
        {
            string file = Path.Combine(Root, "mytemplates.json");
            if (!File.Exists(file))
            {
                return new List<Dictionary<string, object>>();
            }
            return json.Deserialize<List<Dictionary<string, object>>>(File.ReadAllText(file, Encoding.UTF8));
        }

        private static void SaveMyTemplates(List<Dictionary<string, object>> all)
        {
            Directory.CreateDirectory(Root);
            File.WriteAllText(Path.Combine(Root, "mytemplates.json"), json.Serialize(all), Encoding.UTF8);
        }

        private static Dictionary<string, object> Read(string body)
        {
            return string.IsNullOrWhiteSpace(body) ? new Dictionary<string, object>() : json.Deserialize<Dictionary<string, object>>(body);
        }

        /// <summary>A field as text; null when missing or empty.</summary>
        private static string Text(Dictionary<string, object> row, string field)
        {
            object value;
            if (row == null || !row.TryGetValue(field, out value) || value == null)
            {
                return null;
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            return text.Length == 0 ? null : text;
        }
    }
}
