using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace TormeRa.Common.Utils
{
    public static class PasswordUtils
    {
        private const int Iterazioni = 1000;
        private const int LunghezzaSale = 24;
        private const int LunghezzaHash = 24;

        /// <summary>The MD5 of the UTF-8 text as lower-case hex, as PHP's md5() gives it.</summary>
        public static string UnixMD5(string password)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// A salted PBKDF2 (SHA-1) hash of the password, stored as "iterations:salt:hash" with
        /// salt and hash in Base64. Each call draws a new salt.
        /// </summary>
        public static string CreateHash(string password)
        {
            var salt = new byte[LunghezzaSale];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            using (var pbkdf2 = new Rfc2898DeriveBytes(password ?? string.Empty, salt, Iterazioni))
            {
                return $"{Iterazioni}:{Convert.ToBase64String(salt)}:{Convert.ToBase64String(pbkdf2.GetBytes(LunghezzaHash))}";
            }
        }
    }
}
