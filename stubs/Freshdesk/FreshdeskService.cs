// Stand-in for the Freshdesk client's FreshdeskService (019 FreshdeskIntegrationUtils): speaks Freshdesk API v2
// under the given URI with Basic authentication "apiKey:X": POST api/v2/tickets (JSON, or multipart/form-data
// with custom_fields[name] and attachments[] when files are sent) and GET of a forum's topics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Freshdesk
{
    public class FreshdeskService
    {
        private readonly string _apiKey;
        private readonly Uri _apiUri;

        public FreshdeskService(string apiKey, Uri apiUri)
        {
            _apiKey = apiKey;
            _apiUri = apiUri;
        }

        /// <summary>Reads the topics at path (relative to the API URI, e.g. "api/v2/discussions/forums/7/topics");
        /// alternateUrl, when given, is the full address to read instead.</summary>
        public TopicInfo[] GetTopics(string path, string alternateUrl)
        {
            var uri = !string.IsNullOrWhiteSpace(alternateUrl) ? new Uri(alternateUrl) : new Uri(_apiUri, path);
            return JsonConvert.DeserializeObject<TopicInfo[]>(Send(Request("GET", uri), null));
        }

        /// <summary>Creates the ticket; custom fields go in custom_fields, files as attachments[]. Throws on a refusal.</summary>
        public void CreateTicketWithAttachment(CreateTicketRequest request, IEnumerable<Attachment> attachments, IDictionary<string, string> customFields)
        {
            var info = request.TicketInfo;
            var files = (attachments ?? Enumerable.Empty<Attachment>()).ToList();
            var uri = new Uri(_apiUri, "api/v2/tickets");
            var web = Request("POST", uri);
            byte[] body;
            if (files.Count == 0)
            {
                var json = JObject.FromObject(info);
                if (customFields != null && customFields.Count > 0) json["custom_fields"] = JObject.FromObject(customFields);
                web.ContentType = "application/json";
                body = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            }
            else
            {
                var boundary = "----FreshdeskBoundary" + Guid.NewGuid().ToString("N");
                web.ContentType = "multipart/form-data; boundary=" + boundary;
                var ms = new MemoryStream();
                void Write(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                void Field(string name, string value)
                {
                    if (value == null) return;
                    Write($"--{boundary}\r\nContent-Disposition: form-data; name=\"{name}\"\r\n\r\n{value}\r\n");
                }
                foreach (var p in JObject.FromObject(info).Properties()) Field(p.Name, (string)p.Value);
                foreach (var f in customFields ?? new Dictionary<string, string>()) Field($"custom_fields[{f.Key}]", f.Value);
                foreach (var a in files)
                {
                    Write($"--{boundary}\r\nContent-Disposition: form-data; name=\"attachments[]\"; filename=\"{a.FileName}\"\r\n" +
                          "Content-Type: application/octet-stream\r\n\r\n");
                    a.Content.CopyTo(ms);
                    Write("\r\n");
                }
                Write($"--{boundary}--\r\n");
                body = ms.ToArray();
            }
            Send(web, body);
        }

        private HttpWebRequest Request(string method, Uri uri)
        {
            var web = (HttpWebRequest)WebRequest.Create(uri);
            web.Method = method;
            web.Accept = "application/json";
            web.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(_apiKey + ":X"));
            return web;
        }

        private static string Send(HttpWebRequest web, byte[] body)
        {
            try
            {
                if (body != null)
                {
                    web.ContentLength = body.Length;
                    using (var s = web.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                using (var resp = (HttpWebResponse)web.GetResponse())
                using (var r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8))
                    return r.ReadToEnd();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse resp)
            {
                string detail;
                using (var r = new StreamReader(resp.GetResponseStream(), Encoding.UTF8)) detail = r.ReadToEnd();
                throw new WebException($"Freshdesk {(int)resp.StatusCode} {resp.StatusDescription}: {detail}", ex, ex.Status, resp);
            }
        }
    }
}
