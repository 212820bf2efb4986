// Stand-in for Microsoft Graph mail (v1.0) and its client-credentials token endpoint, for 012 GraphClient:
// mailboxes with folders and messages in memory, attachments, read flags, move, subscriptions,
// sendMail/reply/forward (kept in Sent Items and delivered to the recipients' Inbox).
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace TormeRa.Servers;

public sealed class Graph
{
    private static readonly string[] WellKnown = { "inbox", "sentitems", "deleteditems", "junkemail", "archive", "drafts" };
    private static readonly string[] WellKnownNames = { "Posta in arrivo", "Posta inviata", "Posta eliminata", "Posta indesiderata", "Archivio", "Bozze" };
    private readonly ConcurrentDictionary<string, DateTime> _tokens = new();
    private readonly ConcurrentDictionary<string, Box> _boxes = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, JObject> _subscriptions = new();
    private readonly string _clientId, _secret;
    private readonly object _lock = new object();

    private sealed class Box
    {
        public readonly string Root = NewId();
        public readonly Dictionary<string, string> Names = new(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, JObject> Folders = new();
        public readonly Dictionary<string, JObject> Messages = new();
    }

    public Graph(Router r, string clientId, string secret)
    {
        _clientId = clientId; _secret = secret;
        const string u = "v1.0/users/{u}/", f = u + "mailFolders/{f}", m = f + "/messages/{m}";
        r.On("POST", "{tenant}/oauth2/v2.0/token", Token)
         .On("GET", "common/discovery/instance", Discovery)
         .On("GET", u + "mailFolders", c => Run(c, b => List(c, b.Folders.Values.Where(x => (string)x["parentFolderId"] == b.Root))))
         .On("POST", u + "mailFolders", c => Run(c, b => NewFolder(c, b, b.Root)))
         .On("GET", f, c => Run(c, b => c.Send(200, Folder(c, b))))
         .On("PATCH", f, c => Run(c, b => { var x = Folder(c, b); x["displayName"] = c.Json["displayName"]; c.Send(200, x); }))
         .On("DELETE", f, c => Run(c, b => { DeleteFolder(b, (string)Folder(c, b)["id"]); c.Status(204); }))
         .On("POST", f + "/move", c => Run(c, b => { var x = Folder(c, b); x["parentFolderId"] = FolderId(b, (string)c.Json["destinationId"]); c.Send(201, x); }))
         .On("GET", f + "/childFolders", c => Run(c, b => { var id = (string)Folder(c, b)["id"]; List(c, b.Folders.Values.Where(x => (string)x["parentFolderId"] == id)); }))
         .On("POST", f + "/childFolders", c => Run(c, b => NewFolder(c, b, (string)Folder(c, b)["id"])))
         .On("GET", f + "/messages", c => Run(c, b => Messages(c, b)))
         .On("GET", m, c => Run(c, b => c.Send(200, Out(c, Message(c, b, true)))))
         .On("PATCH", m, c => Run(c, b => c.Send(200, Out(c, Patch(c, Message(c, b, true))))))
         .On("GET", m + "/attachments", c => Run(c, b => List(c, ((JArray)Message(c, b, true)["attachments"]).Cast<JObject>())))
         .On("POST", m + "/move", c => Run(c, b => c.Send(201, Out(c, Move(b, Message(c, b, true), FolderId(b, (string)c.Json["destinationId"]))))))
         .On("GET", u + "messages/{m}", c => Run(c, b => c.Send(200, Out(c, Message(c, b, false)))))
         .On("PATCH", u + "messages/{m}", c => Run(c, b => c.Send(200, Out(c, Patch(c, Message(c, b, false))))))
         .On("POST", u + "messages/{m}/reply", c => Run(c, b => Reply(c, b, false)))
         .On("POST", u + "messages/{m}/replyAll", c => Run(c, b => Reply(c, b, true)))
         .On("POST", u + "messages/{m}/forward", c => Run(c, b => Forward(c, b)))
         .On("POST", u + "sendMail", c => Run(c, b =>
         {
             var msg = (JObject)c.Json["message"];
             Send(c["u"], b, msg, (bool?)c.Json["saveToSentItems"] != false);
             c.Status(202);
         }))
         .On("GET", "v1.0/subscriptions", c => Run(c, null, () => List(c, _subscriptions.Values)))
         .On("POST", "v1.0/subscriptions", c => Run(c, null, () => Subscribe(c)))
         .On("DELETE", "v1.0/subscriptions/{id}", c => Run(c, null, () =>
             { if (_subscriptions.TryRemove(c["id"], out _)) c.Status(204); else Error(c, 404, "ResourceNotFound", "Subscription not found"); }));
    }

    private static string NewId() => "AAMk" + Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('/', '_').Replace('+', '-');

    private sealed class GraphError : Exception
    {
        public readonly int Status; public readonly string Code;
        public GraphError(int status, string code, string message) : base(message) { Status = status; Code = code; }
    }

    private static void Error(Call c, int status, string code, string message) =>
        c.Send(status, new { error = new { code, message } });

    // ---- authentication ----

    private void Token(Call c)
    {
        var form = System.Web.HttpUtility.ParseQueryString(c.Body);
        if (form["grant_type"] != "client_credentials" || string.IsNullOrEmpty(form["client_id"]) || string.IsNullOrEmpty(form["client_secret"])
            || (_clientId != null && form["client_id"] != _clientId) || (_secret != null && form["client_secret"] != _secret))
        {
            c.Send(401, new { error = "invalid_client", error_description = "Client credentials non valide" });
            return;
        }
        var token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
        _tokens[token] = DateTime.Now.AddHours(1);
        c.Send(200, new { token_type = "Bearer", expires_in = 3599, ext_expires_in = 3599, access_token = token });
    }

    private void Discovery(Call c)
    {
        var host = c.Ctx.Request.Url.Authority;
        c.Send(200, new
        {
            tenant_discovery_endpoint = $"http://{host}/common/v2.0/.well-known/openid-configuration",
            api_version = "1.1",
            metadata = new[] { new { preferred_network = host, preferred_cache = host, aliases = new[] { host } } },
        });
    }

    /// <summary>Checks the bearer token, then runs the handler on the user's mailbox under one lock.</summary>
    private void Run(Call c, Action<Box> onBox, Action plain = null)
    {
        if (c.Bearer == null || !_tokens.TryGetValue(c.Bearer, out var exp) || exp < DateTime.Now)
        {
            Error(c, 401, "InvalidAuthenticationToken", "Access token is empty or invalid.");
            return;
        }
        try
        {
            lock (_lock)
            {
                if (onBox != null) onBox(GetBox(c["u"])); else plain();
            }
        }
        catch (GraphError e) { Error(c, e.Status, e.Code, e.Message); }
    }

    /// <summary>
    /// Any user name gets a mailbox the first time it is used, whereas Graph answers a request for
    /// an unknown user with an error.
    /// </summary>
    private Box GetBox(string user) => _boxes.GetOrAdd(user, _ =>
    {
        var b = new Box();
        for (int i = 0; i < WellKnown.Length; i++)
        {
            var id = NewId();
            b.Names[WellKnown[i]] = id;
            b.Folders[id] = new JObject { ["id"] = id, ["displayName"] = WellKnownNames[i], ["parentFolderId"] = b.Root };
        }
        return b;
    });

    // ---- folders ----

    private static string FolderId(Box b, string idOrName)
    {
        if (idOrName != null && b.Names.TryGetValue(idOrName, out var id)) return id;
        if (idOrName != null && b.Folders.ContainsKey(idOrName)) return idOrName;
        throw new GraphError(404, "ErrorItemNotFound", "The specified folder could not be found in the store.");
    }

    private JObject Folder(Call c, Box b) => Counts(b, b.Folders[FolderId(b, c["f"])]);

    private static JObject Counts(Box b, JObject f)
    {
        var id = (string)f["id"];
        var msgs = b.Messages.Values.Where(m => (string)m["parentFolderId"] == id).ToList();
        f["childFolderCount"] = b.Folders.Values.Count(x => (string)x["parentFolderId"] == id);
        f["totalItemCount"] = msgs.Count;
        f["unreadItemCount"] = msgs.Count(m => (bool?)m["isRead"] != true);
        return f;
    }

    private void NewFolder(Call c, Box b, string parent)
    {
        var name = (string)c.Json["displayName"];
        if (string.IsNullOrWhiteSpace(name)) throw new GraphError(400, "ErrorInvalidRequest", "displayName is required.");
        if (b.Folders.Values.Any(x => (string)x["parentFolderId"] == parent && string.Equals((string)x["displayName"], name, StringComparison.OrdinalIgnoreCase)))
            throw new GraphError(409, "ErrorFolderExists", "A folder with the specified name already exists.");
        var id = NewId();
        b.Folders[id] = new JObject { ["id"] = id, ["displayName"] = name, ["parentFolderId"] = parent };
        c.Send(201, Counts(b, b.Folders[id]));
    }

    private static void DeleteFolder(Box b, string id)
    {
        if (b.Names.ContainsValue(id)) throw new GraphError(403, "ErrorDeleteDistinguishedFolder", "Distinguished folders cannot be deleted.");
        foreach (var child in b.Folders.Values.Where(x => (string)x["parentFolderId"] == id).Select(x => (string)x["id"]).ToList()) DeleteFolder(b, child);
        foreach (var m in b.Messages.Values.Where(x => (string)x["parentFolderId"] == id).Select(x => (string)x["id"]).ToList()) b.Messages.Remove(m);
        b.Folders.Remove(id);
    }

    private static void List(Call c, IEnumerable<JObject> items)
    {
        // Every item comes back in one response, shortened only by $top and with no
        // @odata.nextLink, whereas Graph pages folder and message lists by default.
        var list = items.ToList();
        if (int.TryParse(c.Query("$top"), out var top)) list = list.Take(top).ToList();
        c.Send(200, new JObject { ["value"] = new JArray(list.Select(x => x.DeepClone())) });
    }

    // ---- messages ----

    private static JObject Message(Call c, Box b, bool inFolder)
    {
        var folder = inFolder ? FolderId(b, c["f"]) : null;
        if (b.Messages.TryGetValue(c["m"], out var m) && (folder == null || (string)m["parentFolderId"] == folder)) return m;
        throw new GraphError(404, "ErrorItemNotFound", "The specified object was not found in the store.");
    }

    /// <summary>The message as Graph returns it: attachments only on $expand, text body on Prefer outlook.body-content-type="text".</summary>
    private static JObject Out(Call c, JObject m)
    {
        var o = (JObject)m.DeepClone();
        if (!(c.Query("$expand") ?? "").Contains("attachments")) o.Remove("attachments");
        if ((c.Header("Prefer") ?? "").Contains("outlook.body-content-type=\"text\"") && (string)o["body"]?["contentType"] == "html")
            o["body"] = new JObject { ["contentType"] = "text", ["content"] = HtmlToText((string)o["body"]["content"]) };
        return o;
    }

    private static string HtmlToText(string html) =>
        System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html ?? "", @"<(br|/p|/div)[^>]*>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "")).Trim();

    private static JObject Patch(Call c, JObject m)
    {
        // Only these five properties are applied, and any others in the body are dropped without
        // an error. Graph also updates other writable properties, such as the body or recipients
        // of a draft.
        foreach (var p in ((JObject)c.Json).Properties())
            if (p.Name is "isRead" or "subject" or "categories" or "flag" or "importance") m[p.Name] = p.Value;
        return m;
    }

    private static JObject Move(Box b, JObject m, string destination)
    {
        b.Messages.Remove((string)m["id"]);
        m["id"] = NewId();
        m["parentFolderId"] = destination;
        b.Messages[(string)m["id"]] = m;
        return m;
    }

    private static void Messages(Call c, Box b)
    {
        var folder = FolderId(b, c["f"]);
        var list = b.Messages.Values.Where(m => (string)m["parentFolderId"] == folder).ToList();
        if (!string.IsNullOrWhiteSpace(c.Query("$filter"))) list = list.Where(Filter(c.Query("$filter"))).ToList();
        var order = (c.Query("$orderby") ?? "receivedDateTime desc").Split(' ');
        list = (order.Length > 1 && order[1] == "desc" ? list.OrderByDescending(m => m[order[0]]?.ToString()) : list.OrderBy(m => m[order[0]]?.ToString())).ToList();
        if (int.TryParse(c.Query("$top"), out var top)) list = list.Take(top).ToList();
        c.Send(200, new JObject { ["value"] = new JArray(list.Select(m => Out(c, m))) });
    }

    /// <summary>OData $filter: conditions joined by "and" over dates, isRead, hasAttachments, subject, sender address.</summary>
    private static Func<JObject, bool> Filter(string filter)
    {
        var tests = new List<Func<JObject, bool>>();
        // Only these condition forms, joined by "and", are understood, and anything else is
        // rejected with 400. Graph also accepts "or", "not" and filters on many other properties.
        foreach (var raw in Regex.Split(filter, @"\s+and\s+", RegexOptions.IgnoreCase))
        {
            var cond = raw.Trim().Trim('(', ')').Trim();
            if (cond.Length == 0) continue;
            Match x;
            if ((x = Regex.Match(cond, @"^(sentDateTime|receivedDateTime)\s+(ge|gt|le|lt|eq)\s+(\S+)$")).Success)
            {
                var (field, op, when) = (x.Groups[1].Value, x.Groups[2].Value, DateTimeOffset.Parse(x.Groups[3].Value));
                tests.Add(m =>
                {
                    var d = (DateTimeOffset)m[field];
                    return op switch { "ge" => d >= when, "gt" => d > when, "le" => d <= when, "lt" => d < when, _ => d == when };
                });
            }
            else if ((x = Regex.Match(cond, @"^(isRead|hasAttachments)\s+eq\s+(true|false)$")).Success)
            {
                var (field, val) = (x.Groups[1].Value, x.Groups[2].Value == "true");
                tests.Add(m => ((bool?)m[field] ?? false) == val);
            }
            else if ((x = Regex.Match(cond, @"^(subject|from/emailAddress/address)\s+eq\s+'(.*)'$")).Success)
            {
                var (path, val) = (x.Groups[1].Value.Replace('/', '.'), x.Groups[2].Value.Replace("''", "'"));
                tests.Add(m => string.Equals((string)m.SelectToken(path), val, StringComparison.OrdinalIgnoreCase));
            }
            else if ((x = Regex.Match(cond, @"^contains\(subject,\s*'(.*)'\)$")).Success)
            {
                var val = x.Groups[1].Value.Replace("''", "'");
                tests.Add(m => ((string)m["subject"] ?? "").IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            else throw new GraphError(400, "ErrorInvalidUrlQueryFilter", "The query filter contains one or more invalid nodes: " + cond);
        }
        return m => tests.All(t => t(m));
    }

    /// <summary>Stores a copy in the sender's Sent Items (when asked) and one in each recipient's Inbox.</summary>
    private void Send(string user, Box sender, JObject msg, bool saveToSent)
    {
        var to = msg["toRecipients"] as JArray ?? new JArray();
        var cc = msg["ccRecipients"] as JArray ?? new JArray();
        var bcc = msg["bccRecipients"] as JArray ?? new JArray();
        if (to.Count + cc.Count + bcc.Count == 0) throw new GraphError(400, "ErrorInvalidRecipients", "At least one recipient is not valid.");
        var now = DateTimeOffset.UtcNow;
        var atts = new JArray((msg["attachments"] as JArray ?? new JArray()).Select(a =>
        {
            var bytes = Convert.FromBase64String((string)a["contentBytes"] ?? "");
            return new JObject
            {
                ["@odata.type"] = "#microsoft.graph.fileAttachment", ["id"] = NewId(), ["name"] = a["name"],
                ["contentType"] = a["contentType"] ?? "application/octet-stream", ["size"] = bytes.Length,
                ["isInline"] = (bool?)a["isInline"] ?? false, ["contentId"] = a["contentId"], ["contentBytes"] = a["contentBytes"],
            };
        }));
        var body = msg["body"] as JObject ?? new JObject { ["contentType"] = "text", ["content"] = "" };
        body["contentType"] = ((string)body["contentType"] ?? "text").ToLowerInvariant();
        var stored = new JObject
        {
            ["subject"] = msg["subject"], ["body"] = body, ["bodyPreview"] = Preview(body),
            ["from"] = msg["from"] is JObject from && from["emailAddress"]?["address"] != null ? from : new JObject { ["emailAddress"] = new JObject { ["address"] = user } },
            ["toRecipients"] = to, ["ccRecipients"] = cc, ["bccRecipients"] = bcc,
            ["isReadReceiptRequested"] = (bool?)msg["isReadReceiptRequested"] ?? false,
            ["sentDateTime"] = now, ["receivedDateTime"] = now,
            ["hasAttachments"] = atts.Any(a => (bool?)a["isInline"] != true), ["attachments"] = atts,
        };
        if (saveToSent) Store(sender, "sentitems", stored, true);
        foreach (var r in to.Concat(cc).Concat(bcc).Select(r => (string)r["emailAddress"]?["address"]).Where(a => !string.IsNullOrWhiteSpace(a)).Distinct(StringComparer.OrdinalIgnoreCase))
        {
            var copy = (JObject)stored.DeepClone();
            copy.Remove("bccRecipients");
            copy["bccRecipients"] = new JArray();
            Store(GetBox(r), "inbox", copy, false);
        }
    }

    private static string Preview(JToken body)
    {
        var text = (string)body["contentType"] == "html" ? HtmlToText((string)body["content"]) : (string)body["content"] ?? "";
        return text.Length > 255 ? text.Substring(0, 255) : text;
    }

    private static void Store(Box b, string folder, JObject m, bool isRead)
    {
        var copy = (JObject)m.DeepClone();
        copy["id"] = NewId();
        copy["parentFolderId"] = b.Names[folder];
        copy["isRead"] = isRead;
        foreach (var a in (JArray)copy["attachments"]) a["id"] = NewId();
        b.Messages[(string)copy["id"]] = copy;
    }

    private static JArray Recipient(JToken from) => new JArray(new JObject { ["emailAddress"] = from["emailAddress"].DeepClone() });

    private void Reply(Call c, Box b, bool all)
    {
        var original = Message(c, b, false);
        var given = c.Json?["message"] as JObject ?? new JObject();
        var to = given["toRecipients"] is JArray t && t.Count > 0 ? t : Recipient(original["from"]);
        // Reply-all here adds only the original To recipients. Graph's replyAll also addresses the
        // original Cc recipients.
        if (all) to = new JArray(to.Concat(((JArray)original["toRecipients"]).Where(r => !string.Equals((string)r["emailAddress"]["address"], c["u"], StringComparison.OrdinalIgnoreCase))));
        var body = given["body"] as JObject ?? new JObject { ["contentType"] = "text", ["content"] = (string)c.Json?["comment"] + "\n\n" + (string)original["body"]["content"] };
        Send(c["u"], b, new JObject
        {
            ["subject"] = "RE: " + (string)original["subject"], ["body"] = body, ["toRecipients"] = to,
            ["ccRecipients"] = given["ccRecipients"], ["bccRecipients"] = given["bccRecipients"], ["attachments"] = given["attachments"],
            ["isReadReceiptRequested"] = given["isReadReceiptRequested"],
        }, true);
        c.Status(202);
    }

    private void Forward(Call c, Box b)
    {
        var original = Message(c, b, false);
        var html = (string)original["body"]["contentType"] == "html";
        var comment = (string)c.Json?["comment"] ?? "";
        Send(c["u"], b, new JObject
        {
            ["subject"] = "FW: " + (string)original["subject"],
            ["body"] = new JObject { ["contentType"] = original["body"]["contentType"], ["content"] = comment + (html ? "<hr/>" : "\n\n") + (string)original["body"]["content"] },
            ["toRecipients"] = c.Json?["toRecipients"] ?? c.Json?["message"]?["toRecipients"], ["attachments"] = original["attachments"].DeepClone(),
        }, true);
        c.Status(202);
    }

    // ---- subscriptions ----

    private void Subscribe(Call c)
    {
        // The subscription is stored without the validation request that Graph sends to
        // notificationUrl and without Graph's upper limit on expirationDateTime. Nothing in this
        // class ever sends change notifications.
        var s = (JObject)c.Json;
        if (string.IsNullOrWhiteSpace((string)s["changeType"]) || string.IsNullOrWhiteSpace((string)s["notificationUrl"]) || string.IsNullOrWhiteSpace((string)s["resource"]))
            throw new GraphError(400, "InvalidRequest", "changeType, notificationUrl and resource are required.");
        if (s["expirationDateTime"] == null || (DateTimeOffset)s["expirationDateTime"] <= DateTimeOffset.Now)
            throw new GraphError(400, "InvalidRequest", "Subscription expiration must be in the future.");
        s["id"] = Guid.NewGuid().ToString();
        _subscriptions[(string)s["id"]] = s;
        c.Send(201, s);
    }
}
