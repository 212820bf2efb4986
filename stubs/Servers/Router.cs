// Stand-in helper: the tiny HttpListener router shared by the HTTP stand-ins of this assembly.
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;

namespace TormeRa.Servers;

/// <summary>
/// Turns each pattern into an anchored regex that ignores case and allows a trailing slash; "{id}"
/// captures one path segment, so "mobypay/checkout/{id}" matches "mobypay/checkout/abc/" with id
/// "abc". A background thread passes each request to the thread pool. Routes are tried in the order
/// they were added, and the first one whose path and method both match is used. It answers 405 when
/// only the path matches, 404 when nothing does, and 500 with the exception message when a handler
/// throws. The response is closed in every case.
/// </summary>
public sealed class Router
{
    private readonly HttpListener _listener = new HttpListener();
    private readonly List<(string Method, Regex Path, Action<Call> Handler)> _routes = new();
    public int Port { get; private set; }

    /// <summary>pattern: path without leading slash, "{name}" matches one segment; matched case-insensitively.</summary>
    public Router On(string method, string pattern, Action<Call> handler)
    {
        var rx = "^" + Regex.Replace(Regex.Escape(pattern).Replace(@"\{", "{"), @"\{(\w+)}", "(?<$1>[^/]+)") + "/?$";
        _routes.Add((method, new Regex(rx, RegexOptions.IgnoreCase), handler));
        return this;
    }

    /// <summary>https under Mono takes the certificate from ~/.config/.mono/httplistener/{port}.cer and {port}.pvk.</summary>
    public void Start(int port, bool https = false)
    {
        Port = port;
        var scheme = https ? "https" : "http";
        _listener.Prefixes.Add($"{scheme}://127.0.0.1:{port}/");
        _listener.Prefixes.Add($"{scheme}://localhost:{port}/");
        _listener.Start();
        new Thread(() =>
        {
            while (_listener.IsListening)
            {
                var ctx = _listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }) { IsBackground = true }.Start();
    }

    private void Handle(HttpListenerContext ctx)
    {
        var call = new Call(ctx);
        try
        {
            var path = ctx.Request.Url.AbsolutePath.Trim('/');
            var found = _routes.Select(r => (r, m: r.Path.Match(path))).Where(x => x.m.Success).ToList();
            var route = found.FirstOrDefault(x => x.r.Method == ctx.Request.HttpMethod);
            if (route.m == null)
                call.Send(found.Any() ? 405 : 404, new { error = found.Any() ? "Method not allowed" : "Not found" });
            else
            {
                call.Match = route.m;
                route.r.Handler(call);
            }
        }
        catch (Exception ex)
        {
            try { call.Send(500, new { error = ex.Message }); } catch { }
        }
        finally
        {
            try { ctx.Response.Close(); } catch { }
        }
    }
}

/// <summary>
/// Reads the request body once and reuses it; a blank body gives a JSON null rather than a parse
/// error.
/// </summary>
public sealed class Call
{
    public HttpListenerContext Ctx { get; }
    public Match Match { get; set; }
    private string _body;

    public Call(HttpListenerContext ctx) => Ctx = ctx;

    public string this[string name] => Uri.UnescapeDataString(Match.Groups[name].Value);
    public string Method => Ctx.Request.HttpMethod;
    public string Header(string name) => Ctx.Request.Headers[name];
    public string Query(string name) => Ctx.Request.QueryString[name];
    public string Bearer => Header("Authorization") is string a && a.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? a.Substring(7).Trim() : null;

    public string Body => _body ??= new StreamReader(Ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
    public JToken Json => string.IsNullOrWhiteSpace(Body) ? JValue.CreateNull() : JToken.Parse(Body);

    public void Send(int status, object json) =>
        SendBytes(status, Encoding.UTF8.GetBytes(json is JToken t ? t.ToString(Formatting.None) : JsonConvert.SerializeObject(json)), "application/json; charset=utf-8");

    public void SendBytes(int status, byte[] data, string contentType)
    {
        Ctx.Response.StatusCode = status;
        Ctx.Response.ContentType = contentType;
        Ctx.Response.ContentLength64 = data.Length;
        Ctx.Response.OutputStream.Write(data, 0, data.Length);
    }

    public void Status(int status) { Ctx.Response.StatusCode = status; Ctx.Response.ContentLength64 = 0; }
}

/// <summary>Keeps every accepted request as one JSON file in the outbox folder.</summary>
public sealed class Outbox
{
    private readonly string _dir;
    private int _seq;
    public Outbox(string dir) { _dir = dir; Directory.CreateDirectory(dir); }

    /// <summary>body: what to keep instead of the request's JSON body (form posts).</summary>
    public string Keep(string kind, Call call, object extra = null, object body = null)
    {
        var n = Interlocked.Increment(ref _seq);
        var file = Path.Combine(_dir, $"{DateTime.Now:yyyyMMdd-HHmmss-fff}-{n:D4}-{kind}.json");
        var doc = new JObject
        {
            ["Kind"] = kind,
            ["Method"] = call.Method,
            ["Path"] = call.Ctx.Request.Url.PathAndQuery,
            ["InstallazioneContext"] = call.Header("Inner-InstallazioneContext"),
            ["ReceivedAt"] = DateTime.Now,
            ["Body"] = body != null ? JToken.FromObject(body) : call.Json,
        };
        if (extra != null) doc["Extra"] = JToken.FromObject(extra);
        File.WriteAllText(file, doc.ToString());
        return file;
    }
}
