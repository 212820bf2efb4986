// Stand-in for the company HTTP API (H2ApiEndpoint, CommonAuthEndpoint, push gateway) called by 001 CallApi:
// issues bearer tokens, checks them, and keeps every e-mail/PEC/intervento/push request it accepts in the outbox.
using System.Collections.Concurrent;
using System.Text.RegularExpressions;

namespace TormeRa.Servers;

/// <summary>
/// Registers its handlers on the router. Auth checks Username and Key against the configured pair
/// and issues a random bearer token valid for one hour. Every route except auth and push calls
/// Authorized, and all of those except linked-accounts also need the Inner-InstallazioneContext
/// header; expired tokens stay in the dictionary but fail the check. Result sets Type to 3 for a
/// negative code, 2 for a positive one and 0 for zero. The e-mail routes keep only valid addresses
/// and warn about the others: with none valid the code is -1, otherwise the request goes to the
/// outbox with code 1 when there are warnings. GeneraComunicazioni adds a previous figure only when
/// it differs from the current one, and each valid extra address as type 8, and keeps nothing in
/// the outbox.
/// </summary>
public sealed class CompanyApi
{
    private static readonly Regex EmailRx = new Regex(@"^[^@\s;,]+@[^@\s;,]+\.[^@\s;,]+$");
    private readonly ConcurrentDictionary<string, DateTime> _tokens = new();
    private readonly string _user, _key;
    private readonly Outbox _outbox;

    public CompanyApi(Router r, Outbox outbox, string user, string key)
    {
        _outbox = outbox; _user = user; _key = key;
        r.On("POST", "auth", Auth)
         .On("POST", "email/installazione/{id}/tradizionale/invia", c => Email(c, "tradizionale", true))
         .On("POST", "email/installazione/{id}/interventi/invia", c => Email(c, "interventi", true))
         .On("POST", "comunicazione/installazione/{id}/aruba/invia", c => Email(c, "aruba", false))
         .On("POST", "comunicazione/installazione/{id}/pec/invia", c => Email(c, "pec", false))
         .On("POST", "Intervento/installazioni/{id}/interventi/inserisci-registro-attivita", RegistroAttivita)
         .On("POST", "Comunicazione/installazioni/{id}/intervento/invia-comunicazioni-intervento", InviaComunicazioni)
         .On("POST", "Comunicazione/installazioni/{id}/intervento/{iid}/genera-comunicazioni-intervento", GeneraComunicazioni)
         .On("POST", "common/user/linked-accounts/info-complete", LinkedAccounts)
         .On("POST", "API/v1/onesignal/sendtotags", Push);
    }

    public static bool ValidEmail(string s) => !string.IsNullOrWhiteSpace(s) && EmailRx.IsMatch(s.Trim());

    public static JObject Result(JToken item, int code = 0, string message = null) =>
        new JObject { ["Code"] = code, ["Message"] = message, ["Type"] = code < 0 ? 3 : code > 0 ? 2 : 0, ["Item"] = item };

    private static JObject Segnalazione(int livello, string categoria, string messaggio) =>
        new JObject { ["Livello"] = livello, ["Categoria"] = categoria, ["Messaggio"] = messaggio };

    private void Auth(Call c)
    {
        var j = c.Json;
        if ((string)j?["Username"] != _user || (string)j?["Key"] != _key)
        {
            c.Send(401, Result(null, -1, "Credenziali non valide"));
            return;
        }
        var token = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=');
        _tokens[token] = DateTime.Now.AddHours(1);
        c.Send(200, Result(new JObject
        {
            ["token_type"] = "bearer", ["access_token"] = token, ["expires_in"] = 3600, ["username"] = _user, ["user_id"] = _user,
        }));
    }

    /// <summary>401 unless the request carries a token this server issued and that has not expired.</summary>
    public bool Authorized(Call c, bool needContext = false)
    {
        if (c.Bearer == null || !_tokens.TryGetValue(c.Bearer, out var exp) || exp < DateTime.Now)
        {
            c.Send(401, new { error = "Token mancante o non valido" });
            return false;
        }
        if (needContext && string.IsNullOrWhiteSpace(c.Header("Inner-InstallazioneContext")))
        {
            c.Send(400, new { error = "Header Inner-InstallazioneContext mancante" });
            return false;
        }
        return true;
    }

    private void Email(Call c, string kind, bool needsSender)
    {
        if (!Authorized(c, true)) return;
        var j = c.Json;
        if (Guid.TryParse((string)j["IdStudio"], out var studio) == false || studio == Guid.Empty)
        {
            c.Send(200, Result(null, -1, "Studio non indicato"));
            return;
        }
        if (needsSender && !ValidEmail((string)j["IndirizzoOperatore"]))
        {
            c.Send(200, Result(null, -1, "Casella mittente non configurata"));
            return;
        }
        var segnalazioni = new JArray();
        var validi = new List<string>();
        foreach (var a in (j["Indirizzi"] as JArray ?? new JArray()).Select(x => (string)x))
        {
            if (ValidEmail(a)) validi.Add(a.Trim());
            else segnalazioni.Add(Segnalazione(1, "Indirizzo", $"Indirizzo '{a}' non valido, non inviato"));
        }
        if (validi.Count == 0)
        {
            c.Send(200, Result(segnalazioni, -1, "Nessun destinatario valido"));
            return;
        }
        _outbox.Keep(kind, c, new { Destinatari = validi });
        c.Send(200, Result(segnalazioni, segnalazioni.Count > 0 ? 1 : 0));
    }

    private void RegistroAttivita(Call c)
    {
        if (!Authorized(c, true)) return;
        var j = c.Json;
        if (!Guid.TryParse((string)j["Intervento"], out var id) || id == Guid.Empty || string.IsNullOrWhiteSpace((string)j["Descrizione"]))
        {
            c.Send(200, Result(false, -1, "Intervento o descrizione mancanti"));
            return;
        }
        _outbox.Keep("registro-attivita", c);
        c.Send(200, Result(true));
    }

    private void InviaComunicazioni(Call c)
    {
        if (!Authorized(c, true)) return;
        var segnalazioni = new JArray();
        foreach (var com in c.Json as JArray ?? new JArray())
        {
            var chi = (string)com["DestinatarioDescrizione"] ?? (string)com["Destinatario"];
            if ((bool?)com["InviaComunicazione"] == true && !ValidEmail((string)com["Email"]))
                segnalazioni.Add(Segnalazione(1, "Email", $"{chi}: indirizzo email mancante o non valido"));
            if ((bool?)com["InviaComPec"] == true && !ValidEmail((string)com["Pec"]))
                segnalazioni.Add(Segnalazione(1, "Pec", $"{chi}: indirizzo PEC mancante o non valido"));
        }
        _outbox.Keep("comunicazioni-intervento", c);
        c.Send(200, Result(segnalazioni, segnalazioni.Count > 0 ? 1 : 0));
    }

    /// <summary>One communication for each figure the intervention names (TipoFiguraIntervento values).</summary>
    private void GeneraComunicazioni(Call c)
    {
        if (!Authorized(c, true)) return;
        var m = JObject.Parse((string)c.Json["JsonModel"]);
        var testo = (string)m["DescrizioneRichiesta"] + ((bool?)m["HasCommento"] == true ? "\n" + (string)m["CommentoAzione"] : "");
        var ret = new JArray();
        void Add(int tipo, string id, string email = null)
        {
            if (string.IsNullOrEmpty(id) && email == null) return;
            ret.Add(new JObject
            {
                ["TipoDestinatario"] = tipo, ["IdDestinatario"] = id, ["Email"] = email,
                ["IdCondominio"] = (string)m["Condominio"], ["IdIntervento"] = c["iid"],
                ["Oggetto"] = $"Intervento n. {(string)m["NumeroIntervento"]}{(string)m["SerieIntervento"]}",
                ["TestoComunicazione"] = testo, ["InviaComunicazione"] = true,
                ["InviaNotPush"] = (bool?)m["SospendiNotifiche"] != true, ["Inviata"] = false,
            });
        }
        Add(0, (string)m["SegnalanteSoggetto"] ?? (string)m["SegnalanteOperatore"] ?? (string)m["SegnalanteFornitore"]);
        Add(1, (string)m["Referente"]);
        Add(2, (string)m["Gestore"]);
        Add(3, (string)m["Fornitore"]);
        foreach (var (tipo, prec, curr) in new[] { (4, "PrecedenteReferente", "Referente"), (5, "PrecedenteGestore", "Gestore"), (6, "PrecedenteFornitore", "Fornitore") })
            if ((string)m[prec] != null && (string)m[prec] != (string)m[curr]) Add(tipo, (string)m[prec]);
        foreach (var e in ((string)m["EmailAggiuntiva"] ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            if (ValidEmail(e)) Add(8, null, e.Trim());
        c.Send(200, Result(ret));
    }

    private void LinkedAccounts(Call c)
    {
        if (!Authorized(c)) return;
        _outbox.Keep("linked-accounts", c);
        c.Send(200, new JObject { ["Code"] = 0, ["Message"] = null, ["Type"] = 0 });
    }

    /// <summary>The push gateway takes no token; an empty message or no recipients is refused with Success false.</summary>
    private void Push(Call c)
    {
        var j = c.Json;
        var ok = !string.IsNullOrWhiteSpace((string)j["Message"])
                 && ((j["TagsIds"] as JArray)?.Count > 0 || (j["ElratiaIds"] as JArray)?.Count > 0);
        if (ok) _outbox.Keep("push", c);
        c.Send(200, new { Success = ok, Message = ok ? "Notifica accodata" : "Messaggio o destinatari mancanti" });
    }
}
