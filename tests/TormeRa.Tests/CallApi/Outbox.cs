using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TormeRa.Tests
{
    /// <summary>The folder where the HTTP stand-ins (stubs/Servers, started by tests/servers.sh) keep each request they accept.</summary>
    static class Outbox
    {
        public static string Servers => Environment.GetEnvironmentVariable("TORMERA_SERVERS") ?? Path.Combine(Path.GetTempPath(), "tormera-servers");

        /// <summary>The requests kept while <paramref name="act"/> ran, in arrival order.</summary>
        public static List<JObject> Durante(Action act)
        {
            var dir = Path.Combine(Servers, "outbox");
            var prima = new HashSet<string>(Directory.GetFiles(dir));
            act();
            return Directory.GetFiles(dir).Where(f => !prima.Contains(f)).OrderBy(f => f)
                .Select(f => JObject.Parse(File.ReadAllText(f))).ToList();
        }
    }
}
