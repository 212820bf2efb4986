// Stand-in for the Multidialogo postal API (api/index.php, api/index_pref.php) called by 015 MultiSendSender:
// users kept in memory, CAP check by format, multisend requests kept in the outbox.
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using System.Web;

namespace TormeRa.Servers;

/// <summary>
/// Reads both endpoints' bodies as raw form fields; when a key repeats, the first value wins.
/// Authentication passes when the user name matches and any non-empty password is present. The
/// "set" action stores users by dest[0][username], ignoring case, and "multisend" later requires
/// any given auth[su] to be one of them. check_cap reports each CAP that is not exactly five
/// digits. A multisend must have each base64 file match its stated size. It then gets a code such
/// as MS20240320 followed by 00001, and its fields, without the file data, go to the outbox.
/// </summary>
public sealed class Multidialogo
{
    private readonly ConcurrentDictionary<string, Dictionary<string, string>> _users = new(StringComparer.OrdinalIgnoreCase);
    private readonly string _user, _password;
    private readonly Outbox _outbox;
    private int _seq;

    public Multidialogo(Router r, Outbox outbox, string user, string password)
    {
        _outbox = outbox; _user = user; _password = password;
        r.On("POST", "api/index.php", Index).On("POST", "api/index_pref.php", MultiSend);
    }

    /// <summary>Form body as sent (some calls do not URL-encode their values).</summary>
    private static Dictionary<string, string> Form(Call c) =>
        c.Body.Split('&').Select(p => p.Split(new[] { '=' }, 2))
         .GroupBy(p => HttpUtility.UrlDecode(p[0])).ToDictionary(g => g.Key, g => HttpUtility.UrlDecode(g.First().ElementAtOrDefault(1) ?? ""));

    private static JObject Ko(string code, string msg) =>
        new JObject { ["status"] = "KO", ["errors"] = new JArray(new JObject { ["code"] = code, ["msg"] = msg }) };

    /// <summary>The stand-in knows the account name only; the password must be present (its hash is not recomputed).</summary>
    private bool Auth(Call c, Dictionary<string, string> f)
    {
        if (f.TryGetValue("auth[user]", out var u) && u == _user && !string.IsNullOrEmpty(f.TryGetValue("auth[pass]", out var p) ? p : null)) return true;
        c.Send(200, Ko("AUTH", "Autenticazione fallita"));
        return false;
    }

    private void Index(Call c)
    {
        var f = Form(c);
        if (!Auth(c, f)) return;
        switch (f.TryGetValue("action", out var a) ? a : null)
        {
            case "get":
                var su = f.TryGetValue("auth[su]", out var s) ? s : "";
                c.Send(200, _users.ContainsKey(su) ? new JObject { ["status"] = "OK", ["param"] = new JObject { ["username"] = su } } : Ko("NOUSER", "Utente non trovato"));
                break;
            case "set":
                var name = f.TryGetValue("dest[0][username]", out var n) ? n : null;
                if (string.IsNullOrWhiteSpace(name)) { c.Send(200, Ko("PARAM", "username mancante")); return; }
                _users[name] = f.Where(x => x.Key.StartsWith("dest[0]")).ToDictionary(x => x.Key, x => x.Value);
                c.Send(200, new JObject { ["status"] = "OK" });
                break;
            case "check_cap":
                var errors = new JArray();
                foreach (var k in f.Keys.Where(k => Regex.IsMatch(k, @"^check_cap_options\[\d+\]\[cap\]$")))
                {
                    var i = Regex.Match(k, @"\d+").Value;
                    if (!Regex.IsMatch(f[k], @"^\d{5}$"))
                        errors.Add(new JObject { ["code"] = "CAP", ["msg"] = "CAP non valido", ["cap"] = f[k], ["custom_id"] = f.TryGetValue($"check_cap_options[{i}][custom_id]", out var id) ? id : null });
                }
                c.Send(200, new JObject { ["status"] = "OK", ["errors"] = errors });
                break;
            default:
                c.Send(200, Ko("ACTION", "Azione non gestita"));
                break;
        }
    }

    /// <summary>multisend: every sendlist entry needs an action and recipients or files; the whole request is kept.</summary>
    private void MultiSend(Call c)
    {
        var f = Form(c);
        if (!Auth(c, f)) return;
        if (!f.TryGetValue("action", out var a) || a != "multisend" || !f.ContainsKey("sendlist[0][action]"))
        {
            c.Send(200, Ko("PARAM", "sendlist mancante"));
            return;
        }
        if (f.TryGetValue("auth[su]", out var su) && !_users.ContainsKey(su))
        {
            c.Send(200, Ko("NOUSER", "Utente " + su + " non trovato"));
            return;
        }
        foreach (var k in f.Keys.Where(k => Regex.IsMatch(k, @"^files\[\d+\]\[data\]$")).ToList())
        {
            var bytes = Convert.FromBase64String(f[k]);
            var sizeKey = k.Replace("[data]", "[size]");
            if (f.TryGetValue(sizeKey, out var size) && size != bytes.Length.ToString()) { c.Send(200, Ko("FILE", $"{k}: dimensione errata")); return; }
        }
        var code = $"MS{DateTime.Now:yyyyMMdd}{System.Threading.Interlocked.Increment(ref _seq):D5}";
        _outbox.Keep("multidialogo", c, new { multisendcode = code }, f.Where(x => !x.Key.EndsWith("[data]")).ToDictionary(x => x.Key, x => x.Value));
        c.Send(200, new JObject { ["status"] = "OK", ["multisendcode"] = code });
    }
}
