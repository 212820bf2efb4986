// Stand-in for the Freshdesk v2 help-desk API called through the Freshdesk client of 019 FreshdeskIntegrationUtils:
// basic auth with the API key, tickets (JSON or multipart with attachments) kept in the outbox, forum topics in memory.
using System.Collections.Concurrent;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TormeRa.Servers;

public sealed class Freshdesk
{
    private readonly ConcurrentDictionary<string, List<JObject>> _topics = new();
    private readonly string _key;
    private readonly Outbox _outbox;
    private int _ticket, _topic;

    public Freshdesk(Router r, Outbox outbox, string apiKey)
    {
        _outbox = outbox; _key = apiKey;
        r.On("POST", "api/v2/tickets", Ticket)
         .On("GET", "api/v2/discussions/forums/{id}/topics", c => { if (Auth(c)) c.Send(200, new JArray(_topics.TryGetValue(c["id"], out var l) ? l : new List<JObject>())); })
         .On("POST", "api/v2/discussions/forums/{id}/topics", NewTopic);
    }

    private bool Auth(Call c)
    {
        var h = c.Header("Authorization");
        var user = h != null && h.StartsWith("Basic ") ? Encoding.UTF8.GetString(Convert.FromBase64String(h.Substring(6))).Split(':')[0] : null;
        if (user == _key) return true;
        c.Send(401, new { code = "invalid_credentials", message = "You have to be logged in to perform this action." });
        return false;
    }

    private void Ticket(Call c)
    {
        if (!Auth(c)) return;
        var t = (c.Header("Content-Type") ?? "").StartsWith("multipart/form-data") ? Multipart(c) : (JObject)c.Json;
        var errors = new JArray();
        // Every ticket here must carry email, subject, description, status and priority. Freshdesk
        // gives status and priority default values when they are absent, and it accepts other
        // requester fields, such as requester_id or phone, instead of email.
        foreach (var f in new[] { "email", "subject", "description", "status", "priority" })
            if (string.IsNullOrWhiteSpace((string)t[f])) errors.Add(new JObject { ["field"] = f, ["message"] = "It should not be blank", ["code"] = "missing_field" });
        if (errors.Count > 0) { c.Send(400, new JObject { ["description"] = "Validation failed", ["errors"] = errors }); return; }
        t["id"] = System.Threading.Interlocked.Increment(ref _ticket);
        t["created_at"] = DateTime.UtcNow;
        _outbox.Keep("freshdesk-ticket", c, null, t);
        c.Send(201, t);
    }

    private void NewTopic(Call c)
    {
        if (!Auth(c)) return;
        var t = (JObject)c.Json;
        if (string.IsNullOrWhiteSpace((string)t["title"])) { c.Send(400, new { description = "Validation failed" }); return; }
        t["id"] = System.Threading.Interlocked.Increment(ref _topic);
        t["forum_id"] = long.Parse(c["id"]);
        t["created_at"] = DateTime.UtcNow;
        _topics.GetOrAdd(c["id"], _ => new List<JObject>()).Add(t);
        c.Send(201, t);
    }

    /// <summary>multipart/form-data: text parts become fields (custom_fields[x] nested), file parts attachments (name, size).</summary>
    private static JObject Multipart(Call c)
    {
        var boundary = "--" + Regex.Match(c.Header("Content-Type"), "boundary=\"?([^\";]+)").Groups[1].Value;
        var ms = new MemoryStream();
        c.Ctx.Request.InputStream.CopyTo(ms);
        var raw = Encoding.GetEncoding("ISO-8859-1").GetString(ms.ToArray());
        var t = new JObject { ["custom_fields"] = new JObject(), ["attachments"] = new JArray() };
        foreach (var part in raw.Split(new[] { boundary }, StringSplitOptions.None).Skip(1).Where(p => !p.StartsWith("--")))
        {
            var split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (split < 0) continue;
            var head = part.Substring(0, split);
            var body = part.Substring(split + 4);
            if (body.EndsWith("\r\n")) body = body.Substring(0, body.Length - 2);
            var name = Regex.Match(head, "name=\"([^\"]*)\"").Groups[1].Value;
            var file = Regex.Match(head, "filename=\"([^\"]*)\"");
            if (file.Success) ((JArray)t["attachments"]).Add(new JObject { ["name"] = file.Groups[1].Value, ["size"] = body.Length });
            else if (Regex.Match(name, @"^custom_fields\[(.+)\]$") is { Success: true } m) t["custom_fields"][m.Groups[1].Value] = Utf8(body);
            else t[name] = Utf8(body);
        }
        return t;
    }

    private static string Utf8(string latin1) => Encoding.UTF8.GetString(Encoding.GetEncoding("ISO-8859-1").GetBytes(latin1));
}
