// Stand-in for Limilabs Mail.dll: e-mail address validation: format, and the domain's MX records asked of the
// DNS server named by the appSetting "MxDnsServer" (host[:port], default 127.0.0.1:53, never a public resolver).
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace Limilabs.Mail.Tools
{
    public enum AddressValidationResult
    {
        Valid,
        InvalidFormat,
        NoMailServer,
        DnsError
    }

    public class AddressValidator
    {
        private static readonly Regex Format = new Regex(
            @"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)+[A-Za-z]{2,63}$");

        public AddressValidationResult ValidateFormat(string address) =>
            address != null && address.Length <= 254 && Format.IsMatch(address) ? AddressValidationResult.Valid : AddressValidationResult.InvalidFormat;

        public AddressValidationResult Validate(string address)
        {
            var format = ValidateFormat(address);
            if (format != AddressValidationResult.Valid) return format;
            try
            {
                return HasMx(address.Substring(address.IndexOf('@') + 1)) ? AddressValidationResult.Valid : AddressValidationResult.NoMailServer;
            }
            catch (Exception)
            {
                return AddressValidationResult.DnsError;
            }
        }

        /// <summary>One DNS query (type MX) over UDP; true when the answer holds at least one MX record.</summary>
        private static bool HasMx(string domain)
        {
            var server = ConfigurationManager.AppSettings["MxDnsServer"] ?? "127.0.0.1:53";
            var parts = server.Split(':');
            var query = new List<byte> { 0x12, 0x34, 0x01, 0x00, 0, 1, 0, 0, 0, 0, 0, 0 };
            foreach (var label in domain.TrimEnd('.').Split('.'))
            {
                query.Add((byte)label.Length);
                query.AddRange(System.Text.Encoding.ASCII.GetBytes(label));
            }
            query.AddRange(new byte[] { 0, 0, 15, 0, 1 });
            using (var udp = new UdpClient())
            {
                udp.Client.ReceiveTimeout = 3000;
                udp.Send(query.ToArray(), query.Count, parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 53);
                IPEndPoint from = null;
                var r = udp.Receive(ref from);
                if (r.Length < 12 || r[0] != 0x12 || r[1] != 0x34) throw new InvalidOperationException("Risposta DNS non valida");
                var rcode = r[3] & 0x0F;
                if (rcode == 3) return false;
                if (rcode != 0) throw new InvalidOperationException("Errore DNS " + rcode);
                int answers = (r[6] << 8) | r[7], pos = query.Count;
                for (int i = 0; i < answers && pos < r.Length; i++)
                {
                    pos = SkipName(r, pos);
                    var type = (r[pos] << 8) | r[pos + 1];
                    if (type == 15) return true;
                    pos += 10 + ((r[pos + 8] << 8) | r[pos + 9]);
                }
                return false;
            }
        }

        private static int SkipName(byte[] r, int pos)
        {
            while (r[pos] != 0)
            {
                if ((r[pos] & 0xC0) == 0xC0) return pos + 2;
                pos += r[pos] + 1;
            }
            return pos + 1;
        }
    }
}
