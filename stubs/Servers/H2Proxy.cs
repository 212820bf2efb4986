// Stand-in for the company proxy (H2ApiProxyEndpoint) called by 001 H2ProxyService: short-lived token,
// passive-invoice list and file (from an invoices folder), MAV online request (kept in the outbox).
using System.Collections.Concurrent;
using System.IO;

namespace TormeRa.Servers;

/// <summary>
/// Every route needs the suite token as bearer, and every route except auth also needs an
/// X-Auth-Token that auth issued less than 30 minutes earlier. Invoices are the folder's files
/// ordered by name; the list filters them by last-write time, with dataA covering its whole day,
/// and the file route matches the bare name ignoring case. MAV codes count up from the day's yyMMdd
/// followed by five zeros, so the first code is that value plus one, padded to 17 digits.
/// </summary>
public sealed class H2Proxy
{
    private readonly ConcurrentDictionary<string, DateTime> _tokens = new();
    private readonly string _suiteToken, _invoices;
    private readonly Outbox _outbox;
    private long _mav;

    public H2Proxy(Router r, Outbox outbox, string suiteToken, string invoicesDir)
    {
        _outbox = outbox; _suiteToken = suiteToken; _invoices = invoicesDir;
        _mav = long.Parse(DateTime.Now.ToString("yyMMdd")) * 100000;
        r.On("POST", "auth", Auth)
         .On("POST", "listafatture", List)
         .On("POST", "filefattura", File)
         .On("POST", "proxyIntesa", Mav);
    }

    private static JObject Response(JToken msg, int code = 0, string error = null) => new JObject { ["code"] = code, ["error"] = error, ["msg"] = msg };

    private bool Authorized(Call c, bool needAuthToken = true)
    {
        var ok = c.Bearer == _suiteToken && (!needAuthToken ||
                 c.Header("X-Auth-Token") is string t && _tokens.TryGetValue(t, out var exp) && exp > DateTime.Now);
        if (!ok) c.Send(401, Response(null, 401, "Token non valido"));
        return ok;
    }

    private void Auth(Call c)
    {
        if (!Authorized(c, false)) return;
        var token = Guid.NewGuid().ToString("N");
        var exp = DateTime.Now.AddMinutes(30);
        _tokens[token] = exp;
        c.Send(200, new JObject { ["success"] = true, ["token"] = token, ["expires_at"] = exp });
    }

    private IEnumerable<FileInfo> Files() =>
        Directory.Exists(_invoices) ? new DirectoryInfo(_invoices).GetFiles().OrderBy(f => f.Name) : Enumerable.Empty<FileInfo>();

    /// <summary>Optional body fields: dataDa/dataA (received-date range, the file's time).</summary>
    private void List(Call c)
    {
        if (!Authorized(c)) return;
        var j = c.Json;
        var da = (DateTime?)j?["dataDa"];
        var a = (DateTime?)j?["dataA"];
        var msg = new JArray(Files()
            .Where(f => (da == null || f.LastWriteTime >= da) && (a == null || f.LastWriteTime < a.Value.AddDays(1)))
            .Select(f => new JObject { ["nomeFile"] = f.Name, ["dimensione"] = f.Length, ["dataRicezione"] = f.LastWriteTime }));
        c.Send(200, Response(msg));
    }

    private void File(Call c)
    {
        if (!Authorized(c)) return;
        var name = Path.GetFileName((string)c.Json?["nomeFile"] ?? "");
        var f = Files().FirstOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        if (f == null) { c.Send(404, Response(null, 404, "File non trovato")); return; }
        c.SendBytes(200, System.IO.File.ReadAllBytes(f.FullName), f.Extension.Equals(".xml", StringComparison.OrdinalIgnoreCase) ? "application/xml" : "application/octet-stream");
    }

    /// <summary>MAV online request (IntesaRequestDto): a new 17-digit MAV code for each accepted payload.</summary>
    private void Mav(Call c)
    {
        if (!Authorized(c)) return;
        var payload = (string)c.Json?["payload"];
        if (string.IsNullOrWhiteSpace(payload)) { c.Send(200, Response(null, -1, "payload mancante")); return; }
        var codice = System.Threading.Interlocked.Increment(ref _mav).ToString("D17");
        _outbox.Keep("mav", c, new { codiceMav = codice });
        c.Send(200, Response(new JObject { ["codiceMav"] = codice, ["stato"] = "EMESSO", ["dataEmissione"] = DateTime.Now }));
    }
}
