// Stand-in entry point: starts the HTTP stand-ins named on the command line, each on its own 127.0.0.1 port.
// mono TormeRa.Servers.exe api=5101 proxy=5102 graph=https:5103 (https: see Router.Start) [multidialogo=5104] [freshdesk=5105]
//      outbox=DIR [invoices=DIR] [user=U key=K] [proxytoken=T] [graphclient=ID graphsecret=S]
using System.Threading;

namespace TormeRa.Servers;

/// <summary>
/// Parses name=value arguments, registers a Router and handler for each service whose value parses
/// as a port (optionally prefixed "https:"), then starts them all and blocks forever; if no service
/// is configured, it prints usage and returns 2.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var a = args.Select(x => x.Split(new[] { '=' }, 2)).Where(x => x.Length == 2)
                    .ToDictionary(x => x[0].ToLowerInvariant(), x => x[1]);
        string Arg(string k, string def = null) => a.TryGetValue(k, out var v) ? v : def;
        var outbox = new Outbox(Arg("outbox", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tormera-outbox")));
        var started = new List<(string Name, Router Router, int Port, bool Https)>();

        Router Listen(string name)
        {
            var spec = Arg(name) ?? "";
            var https = spec.StartsWith("https:");
            if (!int.TryParse(https ? spec.Substring(6) : spec, out var port)) return null;
            var r = new Router();
            started.Add((name, r, port, https));
            return r;
        }

        if (Listen("api") is Router api)
            new Mobypay(api, new CompanyApi(api, outbox, Arg("user", "suite"), Arg("key", "suite-key")), outbox);
        if (Listen("proxy") is Router proxy) new H2Proxy(proxy, outbox, Arg("proxytoken", "proxy-token"), Arg("invoices", "invoices"));
        if (Listen("graph") is Router graph) new Graph(graph, Arg("graphclient"), Arg("graphsecret"));
        if (Listen("multidialogo") is Router md) new Multidialogo(md, outbox, Arg("mduser", "md-user"), Arg("mdpassword", "md-password"));
        if (Listen("freshdesk") is Router fd) new Freshdesk(fd, outbox, Arg("fdkey", "fd-key"));

        if (started.Count == 0)
        {
            Console.Error.WriteLine("usage: TormeRa.Servers.exe api=PORT proxy=PORT graph=PORT multidialogo=PORT freshdesk=PORT outbox=DIR ...");
            return 2;
        }
        foreach (var s in started)
        {
            s.Router.Start(s.Port, s.Https);
            Console.WriteLine($"listening {s.Name} {(s.Https ? "https" : "http")}://127.0.0.1:{s.Port}/");
        }
        Console.Out.Flush();
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
