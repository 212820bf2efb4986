// Stand-in for the Mobypay billing routes behind the company API (001 MobypayApi): plain billing that never
// reports a payment: bills are created and deleted, always in state "unpaid".
using System.Collections.Concurrent;

namespace TormeRa.Servers;

public sealed class Mobypay
{
    private readonly ConcurrentDictionary<string, JObject> _bills = new();
    private readonly ConcurrentDictionary<string, bool> _tokens = new();
    private readonly CompanyApi _api;
    private readonly Outbox _outbox;
    private int _seq;

    public Mobypay(Router r, CompanyApi api, Outbox outbox)
    {
        _api = api; _outbox = outbox;
        r.On("POST", "mobypay/token", Token)
         .On("POST", "mobypay/checkout-url", CheckoutUrl)
         .On("POST", "mobypay/create-bill", CreateBill)
         .On("POST", "mobypay/delete-bill", DeleteBill)
         .On("POST", "mobypay/receive-update", ReceiveUpdate)
         .On("GET", "mobypay/checkout/{id}", c => c.SendBytes(200, System.Text.Encoding.UTF8.GetBytes("<html><body>Da pagare</body></html>"), "text/html"));
    }

    private string Base(Call c) => $"http://127.0.0.1:{c.Ctx.Request.Url.Port}/mobypay/checkout/";

    private static bool Studio(JToken j) => Guid.TryParse((string)j["IdStudio"], out var s) && s != Guid.Empty
                                             && Guid.TryParse((string)j["IdInstallazione"], out var i) && i != Guid.Empty;

    private void Token(Call c)
    {
        if (!_api.Authorized(c)) return;
        if (!Studio(c.Json)) { c.Send(200, CompanyApi.Result(null, -1, "Studio o installazione mancanti")); return; }
        var t = "mp-" + Guid.NewGuid().ToString("N");
        _tokens[t] = true;
        c.Send(200, CompanyApi.Result(t));
    }

    private void CheckoutUrl(Call c)
    {
        if (!_api.Authorized(c)) return;
        if (!Studio(c.Json)) { c.Send(200, CompanyApi.Result(null, -1, "Studio o installazione mancanti")); return; }
        c.Send(200, CompanyApi.Result(new JObject { ["CheckoutUrl"] = Base(c) + Guid.NewGuid().ToString("N"), ["NeedBiometrics"] = false }));
    }

    private void CreateBill(Call c)
    {
        if (!_api.Authorized(c)) return;
        var j = c.Json;
        if ((string)j["Token"] == null || !_tokens.ContainsKey((string)j["Token"]))
        {
            c.Send(200, CompanyApi.Result(null, -1, "Token Mobypay non valido"));
            return;
        }
        var bills = new JArray();
        foreach (var checkout in j["CreateModel"]?["checkouts"] as JArray ?? new JArray())
            foreach (var bill in checkout["bills"] as JArray ?? new JArray())
            {
                var amount = (decimal?)bill["amount"] ?? 0;
                var number = $"BILL-{System.Threading.Interlocked.Increment(ref _seq):D6}";
                var res = new JObject
                {
                    ["bill_number"] = number, ["checkout_reference"] = bill["checkout_reference"],
                    ["payer_id"] = checkout["payer"]?["payer_id"], ["created_date"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                    ["checkout_url"] = Base(c) + number, ["state"] = amount > 0 ? "unpaid" : "error",
                    ["error_message"] = amount > 0 ? null : "Importo non valido",
                };
                if (amount > 0) _bills[number] = res;
                bills.Add(res);
            }
        _outbox.Keep("mobypay-bill", c);
        c.Send(200, CompanyApi.Result(new JObject { ["bills"] = bills }));
    }

    private void DeleteBill(Call c)
    {
        if (!_api.Authorized(c)) return;
        var j = c.Json;
        if ((string)j["Token"] == null || !_tokens.ContainsKey((string)j["Token"]))
        {
            c.Send(200, CompanyApi.Result(new JObject { ["Error"] = "UNAUTHORIZED", ["Message"] = "Token Mobypay non valido" }));
            return;
        }
        var found = _bills.TryRemove((string)j["BillNumber"] ?? "", out _);
        c.Send(200, CompanyApi.Result(new JObject { ["Error"] = found ? "OK" : "NOT FOUND", ["Message"] = found ? "Bill deleted" : "Bill not found" }));
    }

    /// <summary>Webhook relay: accepted and kept; the bills stay unpaid whatever it says.</summary>
    private void ReceiveUpdate(Call c)
    {
        if (!_api.Authorized(c)) return;
        var j = c.Json;
        if (string.IsNullOrWhiteSpace((string)j["DbName"]) || string.IsNullOrWhiteSpace((string)j["Json"]))
        {
            c.Send(200, CompanyApi.Result(false, -1, "DbName o Json mancanti"));
            return;
        }
        _outbox.Keep("mobypay-update", c);
        c.Send(200, CompanyApi.Result(true));
    }
}
