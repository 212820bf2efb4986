using System.Globalization;
using System.Linq;
using System.Text;

namespace TormeRa.Common.Utils
{
    public static class CbiUtils
    {
        // The characters the CBI standards recommend for text fields (the SWIFT set).
        private const string CaratteriConsigliati = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789/-?:().,'+ ";

        /// <summary>
        /// Keeps only the recommended characters; accented letters lose their accent first
        /// ("Società & C." gives "Societa  C.").
        /// </summary>
        public static string RimuoviCaratteriNonConsigliati(string value)
        {
            if (value == null)
            {
                return null;
            }

            var senzaAccenti = value.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(senzaAccenti.Where(c => CaratteriConsigliati.IndexOf(c) >= 0).ToArray());
        }
    }
}
